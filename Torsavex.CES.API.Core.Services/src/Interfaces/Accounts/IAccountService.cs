/*
 * Contract for user login, logout, identity-provider callback and token refresh, implemented by
 * AccountService; the two login and two logout overloads differ only by parameter types.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Account;

namespace Torsavex.CES.API.Core.Services.Interfaces.Accounts
{
    public interface IAccountService
    {
        Task<GenericApiResponse> LoginAsync(string clientId);
        Task<GenericApiResponse> LoginAsync(LoginModel model, bool validateCaptcha, bool fromGraId);
        Task<GenericApiResponse> LogoutAsync(string clientId);
        Task<GenericApiResponse> LogoutAsync(int UserId);
        /// <summary>
        /// Returns the login result together with the cached redirect URL, or an empty string when
        /// none was found.
        /// </summary>
        Task<(GenericApiResponse, string)> AuthCallbackAsync(string code, string state);
        Task<GenericApiResponse> RefreshTokenAsync(UserIdentity userIdentity);
    }
}
