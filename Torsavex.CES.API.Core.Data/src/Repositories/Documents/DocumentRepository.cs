/*
 * Document repository whose behaviour comes from the generic base, which receives the Context.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;

namespace Torsavex.CES.API.Core.Data.Repositories.Documents;

public class DocumentRepository : Repository<Document>, IDocumentRepository
{
    public DocumentRepository(Context dbContext) : base(dbContext)
    {
    }
}
