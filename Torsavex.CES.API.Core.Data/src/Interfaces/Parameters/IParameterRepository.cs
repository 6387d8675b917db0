/*
 * Adds no members; exposes the generic IRepository operations for Parameter.
 */
using Torsavex.CES.API.Core.Data.Entities.Parameters;

namespace Torsavex.CES.API.Core.Data.Interfaces.Parameters;

public interface IParameterRepository : IRepository<Parameter>
{
}
