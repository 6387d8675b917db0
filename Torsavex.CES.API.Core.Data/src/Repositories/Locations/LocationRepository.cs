/*
 * Location data access is inherited from Repository<Location>; this class implements
 * ILocationRepository and adds only the Context-forwarding constructor.
 */
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;

namespace Torsavex.CES.API.Core.Data.Repositories.Locations
{
    /// <summary>
    /// Location Repository implementation
    /// </summary>
    public class LocationRepository : Repository<Location>, ILocationRepository
    {
        public LocationRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
