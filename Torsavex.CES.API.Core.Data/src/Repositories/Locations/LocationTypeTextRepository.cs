/*
 * Binds Repository<LocationTypeText> to ILocationTypeTextRepository; all behaviour is inherited,
 * and the constructor simply forwards the Context it is given.
 */
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;

namespace Torsavex.CES.API.Core.Data.Repositories.Locations
{
    /// <summary>
    /// LocationTypeText Repository implementation
    /// </summary>
    public class LocationTypeTextRepository : Repository<LocationTypeText>, ILocationTypeTextRepository
    {
        public LocationTypeTextRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
