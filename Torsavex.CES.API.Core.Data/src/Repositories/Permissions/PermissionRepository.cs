/*
 * Implements IPermissionRepository by inheriting Repository<Permission>; the constructor only
 * passes the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Permissions;
using Torsavex.CES.API.Core.Data.Interfaces.Permissions;

namespace Torsavex.CES.API.Core.Data.Repositories.Permissions;

public class PermissionRepository : Repository<Permission>, IPermissionRepository
{
    public PermissionRepository(Context dbContext) : base(dbContext)
    {
    }
}
