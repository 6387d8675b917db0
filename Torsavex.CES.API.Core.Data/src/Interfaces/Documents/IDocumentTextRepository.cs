/*
 * Adds no members; exposes the generic IRepository operations for DocumentText.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;

namespace Torsavex.CES.API.Core.Data.Interfaces.Documents;

public interface IDocumentTextRepository : IRepository<DocumentText>
{
}
