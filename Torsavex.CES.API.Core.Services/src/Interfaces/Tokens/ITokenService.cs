/*
 * Produces a TokenResult from one of three sources: a UserIdentity, a User entity, or an
 * AuthClient.
 */
using Torsavex.CES.API.Core.Data.Entities.Auth;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Domain.Models;

namespace Torsavex.CES.API.Core.Services.Interfaces.Tokens
{
    public interface ITokenService
    {
        Task<TokenResult> CreateTokenAsync(UserIdentity userIdentity, bool GeneratePermissions);
        Task<TokenResult> CreateTokenAsync(User user, bool GeneratePermissions);
        /// <summary>
        /// The client overload has no permissions flag.
        /// </summary>
        Task<TokenResult> CreateTokenAsync(AuthClient system);
    }
}
