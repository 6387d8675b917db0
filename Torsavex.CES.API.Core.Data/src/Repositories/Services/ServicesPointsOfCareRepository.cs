/*
 * Implements IServicesPointsOfCareRepository by inheriting Repository<ServicesPointsOfCare>; the
 * constructor only passes the Context to the base class.
 */
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Services;

namespace Torsavex.CES.API.Core.Data.Repositories.Services;

public class ServicesPointsOfCareRepository : Repository<ServicesPointsOfCare>, IServicesPointsOfCareRepository
{
    public ServicesPointsOfCareRepository(Context dbContext) : base(dbContext)
    {
    }
}
