/*
 * Serves LocationText through ILocationTextRepository using the generic Repository base unchanged;
 * its constructor hands the received Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;

namespace Torsavex.CES.API.Core.Data.Repositories.Locations
{
    /// <summary>
    /// LocationText Repository implementation
    /// </summary>
    public class LocationTextRepository : Repository<LocationText>, ILocationTextRepository
    {
        public LocationTextRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
