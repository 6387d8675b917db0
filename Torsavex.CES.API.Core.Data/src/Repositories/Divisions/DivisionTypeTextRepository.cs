/*
 * DivisionTypeText repository built on Repository<DivisionTypeText>, with no members of its own
 * besides a constructor that forwards the Context.
 */
using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Interfaces.Divisions;

namespace Torsavex.CES.API.Core.Data.Repositories.Divisions
{
    /// <summary>
    /// DivisionTypeText Repository implementation
    /// </summary>
    public class DivisionTypeTextRepository : Repository<DivisionTypeText>, IDivisionTypeTextRepository
    {
        public DivisionTypeTextRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
