/*
 * Adds no members; exposes the generic IRepository operations for Legislation.
 */
using Torsavex.CES.API.Core.Data.Entities.Legislations;

namespace Torsavex.CES.API.Core.Data.Interfaces.Legislations;

public interface ILegislationRepository : IRepository<Legislation>
{
}
