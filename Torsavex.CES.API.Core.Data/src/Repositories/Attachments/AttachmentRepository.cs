/*
 * Binds the generic Repository base to Attachment and exposes it as IAttachmentRepository; the
 * constructor only forwards its Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Interfaces.Attachments;

namespace Torsavex.CES.API.Core.Data.Repositories.Attachments
{
    /// <summary>
    /// Attachment Repository implementation
    /// </summary>
    public class AttachmentRepository : Repository<Attachment>, IAttachmentRepository
    {
        public AttachmentRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
