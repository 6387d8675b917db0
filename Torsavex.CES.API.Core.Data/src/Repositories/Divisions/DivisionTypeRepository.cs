/*
 * Serves DivisionType through IDivisionTypeRepository using the generic Repository base unchanged;
 * the constructor simply hands the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Interfaces.Divisions;

namespace Torsavex.CES.API.Core.Data.Repositories.Divisions
{
    /// <summary>
    /// DivisionType Repository implementation
    /// </summary>
    public class DivisionTypeRepository : Repository<DivisionType>, IDivisionTypeRepository
    {
        public DivisionTypeRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
