/*
 * Repository for LocationsOrganization rows that inherits all of its behaviour from the generic
 * Repository base, implements ILocationsOrganizationRepository, and only forwards its Context to
 * the base constructor.
 */
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;

namespace Torsavex.CES.API.Core.Data.Repositories.Locations
{
    /// <summary>
    /// LocationsOrganization Repository implementation
    /// </summary>
    public class LocationsOrganizationRepository : Repository<LocationsOrganization>, ILocationsOrganizationRepository
    {
        public LocationsOrganizationRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
