/*
 * LifeEvent repository built on the generic Repository base; it has no members beyond the
 * constructor receiving the Context.
 */
using Torsavex.CES.API.Core.Data.Entities.Events;
using Torsavex.CES.API.Core.Data.Interfaces.Events;

namespace Torsavex.CES.API.Core.Data.Repositories.Events
{
    /// <summary>
    /// LifeEvent Repository implementation
    /// </summary>
    public class LifeEventRepository : Repository<LifeEvent>, ILifeEventRepository
    {
        public LifeEventRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
