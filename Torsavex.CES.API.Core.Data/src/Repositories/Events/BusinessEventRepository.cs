/*
 * BusinessEvent data access comes entirely from Repository<BusinessEvent>; this class adds no
 * members and passes its Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Events;
using Torsavex.CES.API.Core.Data.Interfaces.Events;

namespace Torsavex.CES.API.Core.Data.Repositories.Events
{
    /// <summary>
    /// BusinessEvent Repository implementation
    /// </summary>
    public class BusinessEventRepository : Repository<BusinessEvent>, IBusinessEventRepository
    {
        public BusinessEventRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
