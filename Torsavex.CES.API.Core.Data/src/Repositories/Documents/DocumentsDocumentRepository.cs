/*
 * Binds the generic Repository base to DocumentsDocument for IDocumentsDocumentRepository; the
 * only member is a Context-forwarding constructor.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;

namespace Torsavex.CES.API.Core.Data.Repositories.Documents;

public class DocumentsDocumentRepository : Repository<DocumentsDocument>, IDocumentsDocumentRepository
{
    public DocumentsDocumentRepository(Context dbContext) : base(dbContext)
    {
    }
}
