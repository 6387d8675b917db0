/*
 * Serves BusinessEventText through IBusinessEventTextRepository using the generic Repository base
 * unchanged, with a constructor that forwards the Context.
 */
using Torsavex.CES.API.Core.Data.Entities.Events;
using Torsavex.CES.API.Core.Data.Interfaces.Events;

namespace Torsavex.CES.API.Core.Data.Repositories.Events
{
    /// <summary>
    /// BusinessEventText Repository implementation
    /// </summary>
    public class BusinessEventTextRepository : Repository<BusinessEventText>, IBusinessEventTextRepository
    {
        public BusinessEventTextRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
