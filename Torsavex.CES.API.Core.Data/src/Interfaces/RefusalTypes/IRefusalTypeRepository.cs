/*
 * Adds no members; exposes the generic IRepository operations for RefusalType.
 */
using Torsavex.CES.API.Core.Data.Entities.RefusalTypes;

namespace Torsavex.CES.API.Core.Data.Interfaces.RefusalTypes;

public interface IRefusalTypeRepository : IRepository<RefusalType>
{
}
