/*
 * Serves DocumentsService through IDocumentsServiceRepository, inheriting all behaviour from the
 * generic base and forwarding the Context.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;

namespace Torsavex.CES.API.Core.Data.Repositories.Documents;

public class DocumentsServiceRepository : Repository<DocumentsService>, IDocumentsServiceRepository
{
    public DocumentsServiceRepository(Context dbContext) : base(dbContext)
    {
    }
}
