/*
 * Adds no members; exposes the generic IRepository operations for User.
 */
using Torsavex.CES.API.Core.Data.Entities.Users;

namespace Torsavex.CES.API.Core.Data.Interfaces.Users;

public interface IUserRepository : IRepository<User>
{
}
