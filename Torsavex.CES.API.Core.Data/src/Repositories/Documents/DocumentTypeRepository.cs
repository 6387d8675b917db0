/*
 * Serves DocumentType through IDocumentTypeRepository using only the inherited generic Repository
 * base members.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;

namespace Torsavex.CES.API.Core.Data.Repositories.Documents;

public class DocumentTypeRepository : Repository<DocumentType>, IDocumentTypeRepository
{
    public DocumentTypeRepository(Context dbContext) : base(dbContext)
    {
    }
}
