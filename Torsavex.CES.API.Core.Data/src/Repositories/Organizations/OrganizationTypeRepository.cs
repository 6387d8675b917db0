/*
 * Implements IOrganizationTypeRepository by inheriting Repository<OrganizationType>; the
 * constructor only passes the Context to the base class.
 */
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;

namespace Torsavex.CES.API.Core.Data.Repositories.Organizations;

public class OrganizationTypeRepository : Repository<OrganizationType>, IOrganizationTypeRepository
{
    public OrganizationTypeRepository(Context dbContext) : base(dbContext)
    {
    }
}
