/*
 * Binds the generic Repository base to EconomicActivity and exposes it as
 * IEconomicActivityRepository; no members are added, and the constructor only hands its Context to
 * the base class.
 */
using Torsavex.CES.API.Core.Data.Entities.EconomicActivities;
using Torsavex.CES.API.Core.Data.Interfaces.EconomicActivities;

namespace Torsavex.CES.API.Core.Data.Repositories.EconomicActivities
{
    /// <summary>
    /// EconomicActivity Repository implementation
    /// </summary>
    public class EconomicActivityRepository : Repository<EconomicActivity>, IEconomicActivityRepository
    {
        public EconomicActivityRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
