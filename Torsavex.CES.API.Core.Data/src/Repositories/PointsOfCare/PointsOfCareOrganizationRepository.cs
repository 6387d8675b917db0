/*
 * Implements IPointsOfCareOrganizationRepository by inheriting
 * Repository<PointsOfCareOrganization>; the constructor only passes the Context to the base class,
 * adding nothing.
 */
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;

namespace Torsavex.CES.API.Core.Data.Repositories.PointsOfCare;

public class PointsOfCareOrganizationRepository : Repository<PointsOfCareOrganization>, IPointsOfCareOrganizationRepository
{
    public PointsOfCareOrganizationRepository(Context dbContext) : base(dbContext)
    {
    }
}
