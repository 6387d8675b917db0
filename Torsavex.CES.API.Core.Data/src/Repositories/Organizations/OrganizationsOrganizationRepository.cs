/*
 * Implements IOrganizationsOrganizationRepository by inheriting
 * Repository<OrganizationsOrganization>; the constructor only passes the Context to the base
 * class, adding nothing.
 */
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;

namespace Torsavex.CES.API.Core.Data.Repositories.Organizations;

public class OrganizationsOrganizationRepository : Repository<OrganizationsOrganization>, IOrganizationsOrganizationRepository
{
    public OrganizationsOrganizationRepository(Context dbContext) : base(dbContext)
    {
    }
}
