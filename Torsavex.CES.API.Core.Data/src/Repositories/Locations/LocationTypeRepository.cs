/*
 * LocationType repository relying entirely on Repository<LocationType>, with no members of its own
 * beyond a constructor that passes the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;

namespace Torsavex.CES.API.Core.Data.Repositories.Locations
{
    /// <summary>
    /// LocationType Repository implementation
    /// </summary>
    public class LocationTypeRepository : Repository<LocationType>, ILocationTypeRepository
    {
        public LocationTypeRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
