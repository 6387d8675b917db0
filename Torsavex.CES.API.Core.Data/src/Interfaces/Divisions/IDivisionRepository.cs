/*
 * Adds no members; exposes the generic IRepository operations for Division.
 */
using Torsavex.CES.API.Core.Data.Entities.Divisions;

namespace Torsavex.CES.API.Core.Data.Interfaces.Divisions;

public interface IDivisionRepository : IRepository<Division>
{
}
