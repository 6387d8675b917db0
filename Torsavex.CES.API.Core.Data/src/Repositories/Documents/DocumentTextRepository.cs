/*
 * Binds Repository<DocumentText> to IDocumentTextRepository, adding nothing beyond the
 * Context-forwarding constructor.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;

namespace Torsavex.CES.API.Core.Data.Repositories.Documents;

public class DocumentTextRepository : Repository<DocumentText>, IDocumentTextRepository
{
    public DocumentTextRepository(Context dbContext) : base(dbContext)
    {
    }
}
