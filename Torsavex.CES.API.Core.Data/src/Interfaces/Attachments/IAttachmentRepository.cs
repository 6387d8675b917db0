/*
 * Adds no members; exposes the generic IRepository operations for Attachment.
 */
using Torsavex.CES.API.Core.Data.Entities.Attachments;

namespace Torsavex.CES.API.Core.Data.Interfaces.Attachments;

public interface IAttachmentRepository : IRepository<Attachment>
{
}
