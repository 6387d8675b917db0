/*
 * Adds no members; exposes the generic IRepository operations for ServicesPointsOfCare.
 */
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Data.Interfaces.Services;

public interface IServicesPointsOfCareRepository : IRepository<ServicesPointsOfCare>
{
}
