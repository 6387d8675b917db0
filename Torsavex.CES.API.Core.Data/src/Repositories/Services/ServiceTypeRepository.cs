/*
 * Implements IServiceTypeRepository by inheriting Repository<ServiceType>; the constructor only
 * passes the Context onward.
 */
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Services;

namespace Torsavex.CES.API.Core.Data.Repositories.Services;

public class ServiceTypeRepository : Repository<ServiceType>, IServiceTypeRepository
{
    public ServiceTypeRepository(Context dbContext) : base(dbContext)
    {
    }
}
