/*
 * Adds no members; exposes the generic IRepository operations for Permission.
 */
using Torsavex.CES.API.Core.Data.Entities.Permissions;

namespace Torsavex.CES.API.Core.Data.Interfaces.Permissions;

public interface IPermissionRepository : IRepository<Permission>
{
}
