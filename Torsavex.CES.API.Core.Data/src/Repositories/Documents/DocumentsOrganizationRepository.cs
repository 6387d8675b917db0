/*
 * DocumentsOrganization rows are reached through Repository<DocumentsOrganization>; this class
 * implements the interface and adds nothing else.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;

namespace Torsavex.CES.API.Core.Data.Repositories.Documents;

public class DocumentsOrganizationRepository : Repository<DocumentsOrganization>, IDocumentsOrganizationRepository
{
    public DocumentsOrganizationRepository(Context dbContext) : base(dbContext)
    {
    }
}
