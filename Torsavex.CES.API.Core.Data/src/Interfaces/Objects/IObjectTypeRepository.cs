/*
 * Adds no members; exposes the generic IRepository operations for ObjectType.
 */
using Torsavex.CES.API.Core.Data.Entities.Objects;

namespace Torsavex.CES.API.Core.Data.Interfaces.Objects;

public interface IObjectTypeRepository : IRepository<ObjectType>
{
}
