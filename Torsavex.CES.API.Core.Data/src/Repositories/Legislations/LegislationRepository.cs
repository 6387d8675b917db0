/*
 * Legislation repository whose every member comes from Repository<Legislation>; the class
 * implements ILegislationRepository and only forwards its Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Legislations;
using Torsavex.CES.API.Core.Data.Interfaces.Legislations;

namespace Torsavex.CES.API.Core.Data.Repositories.Legislations
{
    /// <summary>
    /// Legislation Repository implementation
    /// </summary>
    public class LegislationRepository : Repository<Legislation>, ILegislationRepository
    {
        public LegislationRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
