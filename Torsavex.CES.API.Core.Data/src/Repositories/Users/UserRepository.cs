/*
 * Implements IUserRepository with the generic Repository<User> over the given Context, adding
 * nothing.
 */
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Interfaces.Users;

namespace Torsavex.CES.API.Core.Data.Repositories.Users;

public class UserRepository : Repository<User>, IUserRepository
{
    public UserRepository(Context dbContext) : base(dbContext)
    {
    }
}
