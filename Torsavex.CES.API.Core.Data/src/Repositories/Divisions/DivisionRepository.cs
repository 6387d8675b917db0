/*
 * Division data access is inherited from Repository<Division>; this class implements
 * IDivisionRepository and forwards its Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Interfaces.Divisions;

namespace Torsavex.CES.API.Core.Data.Repositories.Divisions
{
    /// <summary>
    /// Division Repository implementation
    /// </summary>
    public class DivisionRepository : Repository<Division>, IDivisionRepository
    {
        public DivisionRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
