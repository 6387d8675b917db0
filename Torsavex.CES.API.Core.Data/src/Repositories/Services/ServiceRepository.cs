/*
 * Implements IServiceRepository by inheriting Repository<Service>; the constructor only passes the
 * Context onward.
 */
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Services;

namespace Torsavex.CES.API.Core.Data.Repositories.Services;

public class ServiceRepository : Repository<Service>, IServiceRepository
{
    public ServiceRepository(Context dbContext) : base(dbContext)
    {
    }
}
