/*
 * Binds the generic Repository base to LegislationText and exposes it through
 * ILegislationTextRepository, with the constructor as its sole member, passing the Context on.
 */
using Torsavex.CES.API.Core.Data.Entities.Legislations;
using Torsavex.CES.API.Core.Data.Interfaces.Legislations;

namespace Torsavex.CES.API.Core.Data.Repositories.Legislations
{
    /// <summary>
    /// LegislationText Repository implementation
    /// </summary>
    public class LegislationTextRepository : Repository<LegislationText>, ILegislationTextRepository
    {
        public LegislationTextRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
