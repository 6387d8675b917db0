/*
 * Binds Repository<LifeEventText> to ILifeEventTextRepository, adding nothing except a constructor
 * that hands the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Events;
using Torsavex.CES.API.Core.Data.Interfaces.Events;

namespace Torsavex.CES.API.Core.Data.Repositories.Events
{
    /// <summary>
    /// LifeEventText Repository implementation
    /// </summary>
    public class LifeEventTextRepository : Repository<LifeEventText>, ILifeEventTextRepository
    {
        public LifeEventTextRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
