/*
 * Adds no members; exposes the generic IRepository operations for Cost.
 */
using Torsavex.CES.API.Core.Data.Entities.Costs;

namespace Torsavex.CES.API.Core.Data.Interfaces.Costs;

public interface ICostRepository : IRepository<Cost>
{
}
