/*
 * Binds the generic Repository base to DocumentExternalSystem; a file-scoped namespace holds the
 * class, which adds no members.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;

namespace Torsavex.CES.API.Core.Data.Repositories.Documents;

public class DocumentExternalSystemRepository : Repository<DocumentExternalSystem>, IDocumentExternalSystemRepository
{
    public DocumentExternalSystemRepository(Context dbContext) : base(dbContext)
    {
    }
}
