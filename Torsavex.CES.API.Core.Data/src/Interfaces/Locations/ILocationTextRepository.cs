/*
 * Adds no members; exposes the generic IRepository operations for LocationText.
 */
using Torsavex.CES.API.Core.Data.Entities.Locations;

namespace Torsavex.CES.API.Core.Data.Interfaces.Locations;

public interface ILocationTextRepository : IRepository<LocationText>
{
}
