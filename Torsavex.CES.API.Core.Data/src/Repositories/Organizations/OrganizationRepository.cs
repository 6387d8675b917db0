/*
 * Implements IOrganizationRepository by inheriting Repository<Organization>; the constructor only
 * passes the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;

namespace Torsavex.CES.API.Core.Data.Repositories.Organizations;

public class OrganizationRepository : Repository<Organization>, IOrganizationRepository
{
    public OrganizationRepository(Context dbContext) : base(dbContext)
    {
    }
}
