/*
 * Adds no members; exposes the generic IRepository operations for the PointsOfCare entity.
 */
namespace Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;

public interface IPointOfCareRepository : IRepository<Entities.PointsOfCare.PointsOfCare>
{
}
