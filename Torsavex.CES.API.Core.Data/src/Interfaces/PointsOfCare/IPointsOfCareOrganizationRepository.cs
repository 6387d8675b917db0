/*
 * Adds no members; exposes the generic IRepository operations for PointsOfCareOrganization.
 */
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;

namespace Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;

public interface IPointsOfCareOrganizationRepository : IRepository<PointsOfCareOrganization>
{
}
