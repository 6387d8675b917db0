/*
 * DocumentTypeText repository with no members of its own; its constructor passes the Context to
 * the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;

namespace Torsavex.CES.API.Core.Data.Repositories.Documents;

public class DocumentTypeTextRepository : Repository<DocumentTypeText>, IDocumentTypeTextRepository
{
    public DocumentTypeTextRepository(Context dbContext) : base(dbContext)
    {
    }
}
