/*
 * Implements IPointOfCareRepository by inheriting the generic repository; the constructor only
 * passes the Context onward.
 */
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;

namespace Torsavex.CES.API.Core.Data.Repositories.PointsOfCare;

public class PointOfCareRepository : Repository<Entities.PointsOfCare.PointsOfCare>, IPointOfCareRepository
{
    public PointOfCareRepository(Context dbContext) : base(dbContext)
    {
    }
}
