/*
 * Repository for EconomicActivityText rows that relies wholly on Repository<EconomicActivityText>;
 * it implements IEconomicActivityTextRepository and its single member forwards the Context to the
 * base constructor.
 */
using Torsavex.CES.API.Core.Data.Entities.EconomicActivities;
using Torsavex.CES.API.Core.Data.Interfaces.EconomicActivities;

namespace Torsavex.CES.API.Core.Data.Repositories.EconomicActivities
{
    /// <summary>
    /// EconomicActivityText Repository implementation
    /// </summary>
    public class EconomicActivityTextRepository : Repository<EconomicActivityText>, IEconomicActivityTextRepository
    {
        public EconomicActivityTextRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
