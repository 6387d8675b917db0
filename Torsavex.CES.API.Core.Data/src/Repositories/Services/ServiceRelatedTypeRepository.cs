/*
 * Implements IServiceRelatedTypeRepository by inheriting Repository<ServiceRelatedType>; the
 * constructor only passes the Context to the base class.
 */
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Services;

namespace Torsavex.CES.API.Core.Data.Repositories.Services;

public class ServiceRelatedTypeRepository : Repository<ServiceRelatedType>, IServiceRelatedTypeRepository
{
    public ServiceRelatedTypeRepository(Context dbContext) : base(dbContext)
    {
    }
}
