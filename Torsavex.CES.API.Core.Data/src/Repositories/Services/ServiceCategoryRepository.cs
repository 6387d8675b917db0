/*
 * Implements IServiceCategoryRepository by inheriting Repository<ServiceCategory>; the constructor
 * only passes the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Services;

namespace Torsavex.CES.API.Core.Data.Repositories.Services;

public class ServiceCategoryRepository : Repository<ServiceCategory>, IServiceCategoryRepository
{
    public ServiceCategoryRepository(Context dbContext) : base(dbContext)
    {
    }
}
