/*
 * Binds the generic Repository base to RoundType for IRoundTypeRepository, adding no members
 * beyond the constructor that passes the Context.
 */
using Torsavex.CES.API.Core.Data.Entities.Costs;
using Torsavex.CES.API.Core.Data.Interfaces.Costs;

namespace Torsavex.CES.API.Core.Data.Repositories.Costs
{
    /// <summary>
    /// RoundType Repository implementation
    /// </summary>
    public class RoundTypeRepository : Repository<RoundType>, IRoundTypeRepository
    {
        public RoundTypeRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
