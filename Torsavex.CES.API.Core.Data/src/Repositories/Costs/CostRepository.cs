/*
 * Cost repository whose behaviour comes entirely from Repository<Cost>; the constructor only
 * forwards the Context to it.
 */
using Torsavex.CES.API.Core.Data.Entities.Costs;
using Torsavex.CES.API.Core.Data.Interfaces.Costs;

namespace Torsavex.CES.API.Core.Data.Repositories.Costs
{
    /// <summary>
    /// Cost Repository implementation
    /// </summary>
    public class CostRepository : Repository<Cost>, ICostRepository
    {
        public CostRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
