/*
 * Adds no members; exposes the generic IRepository operations for ResultType.
 */
using Torsavex.CES.API.Core.Data.Entities.ResultTypes;

namespace Torsavex.CES.API.Core.Data.Interfaces.ResultTypes;

public interface IResultTypeRepository : IRepository<ResultType>
{
}
