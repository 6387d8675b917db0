/*
 * Implements IOrganizationRelatedTypeRepository by inheriting Repository<OrganizationRelatedType>;
 * the constructor only passes the Context to the base class, adding nothing.
 */
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;

namespace Torsavex.CES.API.Core.Data.Repositories.Organizations;

public class OrganizationRelatedTypeRepository : Repository<OrganizationRelatedType>, IOrganizationRelatedTypeRepository
{
    public OrganizationRelatedTypeRepository(Context dbContext) : base(dbContext)
    {
    }
}
