/*
 * Exposes HTTP endpoints for signing in, handling the external sign-in callback, signing out and
 * renewing a token. Each one delegates straight to IAccountService and returns its
 * GenericApiResponse as the action result. The class-level bearer attribute means logout and
 * refresh token need an authenticated caller, while both login routes and the callback opt out
 * with AllowAnonymous. The callback is the only action that shapes the response itself.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Account;
using Torsavex.CES.API.Core.Services.Interfaces.Accounts;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;

namespace Torsavex.CES.API.Controllers
{
    #region Namespaces

    #endregion

    [Route("account")]
    [AuthorizeAPIBearer]
    [ApiController]
    public class AccountController : ApiControllerBase
    {
        #region Services

        private readonly IAccountService accountService;

        #endregion

        #region Constructors

        public AccountController(IHttpContextAccessor httpContextAccessor,
                                        ICorrelationContextAccessor correlationContextAccessor,
                                        IAccountService accountService) 
            : base(httpContextAccessor, correlationContextAccessor)
        {
            this.accountService = accountService;
        }

        #endregion

        #region Actions

        [AllowAnonymous]
        [HttpGet("login")]
        public async Task<IActionResult> LoginAsync([FromQuery] string clientId)
        {
            GenericApiResponse rspError = await accountService.LoginAsync(clientId);
            return rspError;
        }

        [AllowAnonymous]
        [HttpPost("login")]
        public async Task<IActionResult> LoginAsync([FromBody] LoginModel model)
        {            
            // This route always calls the model overload with the two flags fixed as true then
            // false.
            GenericApiResponse rspError = await accountService.LoginAsync(model, true, false);
            return rspError;
        }

        [AllowAnonymous]
        [RestrictDomain("auth.example")]
        [HttpGet("/authcallback")]
        public async Task<IActionResult> AuthCallbackAsync([FromQuery] string code, [FromQuery] string state)
        {
            (GenericApiResponse rspError, string url) = await accountService.AuthCallbackAsync(code, state);
            // When the service returns a URL, the response goes back through the browser instead:
            // it is converted with Base64 and appended as the response query parameter. With no
            // URL it is returned as-is.
            if (!string.IsNullOrEmpty(url))
            {
                return Redirect(url + "?response=" + rspError.Base64());
            }
            return rspError;
        }

        [HttpGet("logout")]
        public async Task<IActionResult> LogoutAsync()
        {
            // UserIdentity is the current caller's identity, supplied by ApiControllerBase.
            GenericApiResponse rsp = await accountService.LogoutAsync(UserIdentity.Id);
            return rsp;
        }

        [HttpGet("refreshtoken")]
        public async Task<IActionResult> RefreshTokenAsync()
        {
            GenericApiResponse rsp = await accountService.RefreshTokenAsync(UserIdentity);
            return rsp;
        }

        #endregion
    }
}
