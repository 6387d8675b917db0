/*
 * Adds no members; exposes the generic IRepository operations for AuthClient.
 */
using Torsavex.CES.API.Core.Data.Entities.Auth;

namespace Torsavex.CES.API.Core.Data.Interfaces.Auth;

public interface IAuthClientRepository : IRepository<AuthClient>
{
}
