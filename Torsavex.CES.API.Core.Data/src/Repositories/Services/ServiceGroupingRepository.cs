/*
 * Implements IServiceGroupingRepository by inheriting Repository<ServiceGrouping>; the constructor
 * only passes the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Services;

namespace Torsavex.CES.API.Core.Data.Repositories.Services;

public class ServiceGroupingRepository : Repository<ServiceGrouping>, IServiceGroupingRepository
{
    public ServiceGroupingRepository(Context dbContext) : base(dbContext)
    {
    }
}
