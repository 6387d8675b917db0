/*
 * Signs users in either with a username and encrypted password or through an external identity
 * provider, and also handles logout and token refresh. The provider flow spans two requests.
 * LoginAsync(string) stores the client's redirect URL in CacheManager.GraIdSessions under a fresh
 * random state and returns the provider's authorization URL. AuthCallbackAsync then exchanges the
 * code, logs the user in through LoginAsync(LoginModel, ...) with captcha off and fromGraId on,
 * and reads the redirect URL back by the same state. User sessions in CacheManager.UserSessions
 * are keyed by user id followed by username.
 */
using Torsavex.Auth.Gov.GRA;
using Torsavex.CES.API.Core.Data.Interfaces.Auth;
using Torsavex.CES.API.Core.Data.Interfaces.Users;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Account;
using Torsavex.CES.API.Core.Domain.Security;
using Torsavex.CES.API.Core.Services.Interfaces.Accounts;
using Torsavex.CES.API.Core.Services.Interfaces.Google;
using Torsavex.CES.API.Core.Services.Interfaces.Tokens;
using System.Diagnostics;

namespace Torsavex.CES.API.Core.Services.Accounts
{
    public class AccountService : IAccountService
    {
        /// <summary>
        /// These injected collaborators are the class's only instance state; session data lives in
        /// the static CacheManager.
        /// </summary>
        private readonly IAuth authService;
        private readonly ITokenService tokenService;
        private readonly IUserRepository userRepository;
        private readonly IAuthClientRepository authClientRepository;
        private readonly IGoogleRecaptchaService googleRecaptchaService;

        public AccountService(IAuth authService, 
            ITokenService tokenService,
            IUserRepository userRepository,
            IAuthClientRepository authClientRepository, 
            IGoogleRecaptchaService googleRecaptchaService)
        {
            this.authService = authService;
            this.tokenService = tokenService;
            this.userRepository = userRepository;
            this.authClientRepository = authClientRepository;
            this.googleRecaptchaService = googleRecaptchaService;
        }
        /// <summary>
        /// Starts the identity-provider login for a registered client and returns the provider's
        /// authorization URL in Data.
        /// </summary>
        public async Task<GenericApiResponse> LoginAsync(string clientId)
        {
            // A clientId that is not a valid GUID gets the same ClientNotFound code as an unknown
            // client.
            if (!Guid.TryParse(clientId, out Guid pkClientId)) return new GenericApiResponse(ErrorCodes.ClientNotFound);

            var authClient = await authClientRepository.FirstOrDefaultAsync(c => c.PkClientId.Equals(Guid.Parse(clientId)));

            if (authClient == null) return new GenericApiResponse(ErrorCodes.ClientNotFound);

            // The random state links this request to the later callback: it is the cache key for
            // the redirect URL, and AuthCallbackAsync receives it back to find that URL.
            var state = Guid.NewGuid().ToString();

            // The cache entry is written before the authorization URL is handed out, so it already
            // exists when the callback arrives.
            await CacheManager.GraIdSessions.SetAsync(state, authClient.RedirectUrl);
            
            var redirectUri = await authService.AuthorizationUrlAsync(state: state);

            return new GenericApiResponse(ErrorCodes.NoError) { Data = redirectUri };
        }
        /// <summary>
        /// Completes the provider flow started by LoginAsync(string) and returns the login result
        /// together with the redirect URL cached for this state.
        /// </summary>
        public async Task<(GenericApiResponse, string)> AuthCallbackAsync(string code, string state)
        {
            // All three attributes read below must be present, because First throws when a name is
            // missing; email, given name and display name are all lower-cased before use.
            var attributes = await authService.AuthorizationCallbackAsync(code: code, state: state);

            var strEmail = attributes.First(a => a.Name == "Email").Value.ToLower();
            var strGivenName = attributes.First(a => a.Name == "givenName").Value.ToLower();
            var strDisplayName = attributes.First(a => a.Name == "displayName").Value.ToLower();

            // Captcha is skipped and fromGraId is set, which is the only way a user flagged
            // IsGraUser gets past the credential branch of LoginAsync.
            var res = await LoginAsync(new LoginModel
            { 
                Username = strEmail, 
                GraUserInfo = new LoginModel.GraUser() 
                { 
                    GivenName = strGivenName, 
                    DisplayName = strDisplayName } 
                }, 
                validateCaptcha: false, 
                fromGraId: true);

            // The redirect URL is read after login whatever its result, so the caller gets it on
            // both success and failure; when nothing is cached for this state, the pair carries an
            // empty string.
            var redirectUrl = await CacheManager.GraIdSessions.GetDeleteAsync(state);

            return redirectUrl != null ? (res, redirectUrl) : (res, string.Empty);
        }

        public async Task<GenericApiResponse> LogoutAsync(int UserId)
        {
            // An unknown user id yields TokenInvalid rather than a not-found code.
            var user = await userRepository.FirstOrDefaultAsync(c => c.PkUserId.Equals(UserId));

            if (user == null) return new GenericApiResponse(ErrorCodes.TokenInvalid);

            // The session key is the id followed directly by the username; for example, user 42
            // named "user" gives "42user".
            await CacheManager.UserSessions.DeleteAsync($"{user.PkUserId}{user.Username}");

            return new GenericApiResponse(ErrorCodes.NoError);
        }

        public async Task<GenericApiResponse> LogoutAsync(string clientId)
        {
            // Only checks that the client exists; no cache entry or session is removed here.
            var authClient = await authClientRepository.FirstOrDefaultAsync(c => c.PkClientId.Equals(Guid.Parse(clientId)));

            if (authClient == null) return new GenericApiResponse(ErrorCodes.TokenInvalid);

            return new GenericApiResponse(ErrorCodes.NoError);
        }
        /// <summary>
        /// Shared by password and provider logins. The steps run in this order: captcha, user
        /// lookup, blocked check, credential check, active check, then recording the login and
        /// issuing a token.
        /// </summary>
        public async Task<GenericApiResponse> LoginAsync(LoginModel model, bool validateCaptcha, bool fromGraId)
        {
            // The username is lower-cased here and the stored one in the query below, so lookup
            // ignores case; deleted users are excluded and get the same code as an unknown name.
            string username = model.Username.ToLowerInvariant();

            #region google recaptcha v3
            if (!Debugger.IsAttached)
            {
                // Provider logins pass validateCaptcha false, since their LoginModel carries no
                // recaptcha token.
                if (validateCaptcha)
                {
                    var validCaptcha = await googleRecaptchaService.VerifyTokenAsync(model.RecaptchaToken);
                    if (!validCaptcha)
                    {
                        return new GenericApiResponse(ErrorCodes.CaptchaInvalid);
                    }
                }
            }
            #endregion

            var user = await userRepository.FirstOrDefaultAsync(
                i => i.Username.ToLower() == username &&
                !i.Deleted
                );

            if (user == null)
                return new GenericApiResponse(ErrorCodes.InvalidUsernameOrPassword);

            if (user.Blocked)
                return new GenericApiResponse(ErrorCodes.UserBlocked);

            if (!user.IsGraUser)
            {
                // Both the submitted and the stored password pass through RSA.Decrypt before
                // PBKDF2.IsValid compares them.
                if (!PBKDF2.IsValid(RSA.Decrypt(model.Password), RSA.Decrypt(user.Password)))
                {
                    // Each failure is counted and saved. Because the limit is above 3, the fourth
                    // consecutive failure blocks the account: WrongTries goes from 3 to 4, and
                    // every later attempt stops at the blocked check above. The count is reset to
                    // 0 only by a successful login further down.
                    user.WrongTries += 1;

                    if (user.WrongTries > 3)
                    {
                        user.Blocked = true;
                        await userRepository.UpdateAsync(user);
                        return new GenericApiResponse(ErrorCodes.UserBlocked);
                    }

                    await userRepository.UpdateAsync(user);

                    return new GenericApiResponse(ErrorCodes.InvalidUsernameOrPassword);
                }
            }
            else
            {
                // Provider-linked accounts cannot log in with a password and are refused with the
                // same code as a wrong password.
                if (!fromGraId) return new GenericApiResponse(ErrorCodes.InvalidUsernameOrPassword);

                //update nama user jika belum punya historical data
                if (user.LastLogin == null && model.GraUserInfo != null)
                {
                    // LastLogin is set further down on each successful login, so this copy of the
                    // provider's names runs only until the first login completes. An inactive user
                    // never reaches that point, so the names are copied again on each attempt.
                    user.Name= model.GraUserInfo.GivenName;
                    user.DisplayName= model.GraUserInfo.DisplayName;
                    await userRepository.UpdateAsync(user);
                }
            }

            // Active is checked after the password, so a wrong password on an inactive account
            // still counts toward blocking.
            if (!user.Active)
                return new GenericApiResponse(ErrorCodes.UserNotActive);

            // The login time and the reset counter are saved before the token is created, so they
            // are stored even if token creation then fails.
            user.LastLogin = DateTime.Now;
            user.WrongTries = 0;

            await userRepository.UpdateAsync(user);

            // Identity-provider logins are issued a token with GeneratePermissions false; password
            // logins with true.
            TokenResult res = await tokenService.CreateTokenAsync(user, GeneratePermissions: !fromGraId);

            return new GenericApiResponse(ErrorCodes.NoError, res);
        }

        

        public async Task<GenericApiResponse> RefreshTokenAsync(UserIdentity userIdentity)
        {
            // The user is checked for null, blocked or deleted before a new token is created.
            var user = await userRepository.FirstOrDefaultAsync(u => u.PkUserId == userIdentity.Id);

            if (user == null || user.Deleted) return new GenericApiResponse(ErrorCodes.TokenInvalid);

            if (user.Blocked) return new GenericApiResponse(ErrorCodes.UserBlocked);

            // Permissions are generated here however the user first logged in, so a provider-login
            // token refreshed through this method gains them; Active and WrongTries are not
            // consulted.
            var response = new GenericApiResponse(ErrorCodes.NoError)
            {
                Data = await tokenService.CreateTokenAsync(user, GeneratePermissions: true)
            };

            return response;
        }
    }
}
