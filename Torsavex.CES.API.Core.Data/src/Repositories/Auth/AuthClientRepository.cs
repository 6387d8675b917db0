/*
 * Repository for AuthClient built entirely on the generic Repository base; the Context goes
 * straight to the base constructor and nothing is added.
 */
using Torsavex.CES.API.Core.Data.Entities.Auth;
using Torsavex.CES.API.Core.Data.Interfaces.Auth;

namespace Torsavex.CES.API.Core.Data.Repositories.Auth
{
    /// <summary>
    /// AuthClient Repository implementation
    /// </summary>
    public class AuthClientRepository : Repository<AuthClient>, IAuthClientRepository
    {
        public AuthClientRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
