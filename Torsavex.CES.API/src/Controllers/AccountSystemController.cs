/*
 * Exposes one system login endpoint under the system route. The posted SystemLoginModel goes
 * straight to the auth client service, and that service's result becomes the HTTP response. Unlike
 * the other controllers, it reads no caller identity from the base class.
 */
using Torsavex.CES.API.Core.Domain.Models.Account;
using Torsavex.CES.API.Core.Services;
using Torsavex.CES.API.Core.Services.Interfaces.Accounts;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// 
    /// </summary>
    [Route("system")]
    [ApiController]
    public class AccountSystemController : ApiControllerBase
    {
        private readonly IAuthClientService authClientService;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="httpContextAccessor"></param>
        /// <param name="correlationContextAccessor"></param>
        /// <param name="authClientService"></param>
        public AccountSystemController(IHttpContextAccessor httpContextAccessor,
                                 ICorrelationContextAccessor correlationContextAccessor,
                                 IAuthClientService authClientService) :
                                    base(httpContextAccessor, correlationContextAccessor)
        {
            this.authClientService = authClientService;
        }

        #region Methods / Endpoints

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("login")]
        public async Task<IActionResult> LoginAsync([FromBody] SystemLoginModel model)
        {
            // Neither this controller nor this action has an authorization attribute, so a bearer
            // token is not required to reach the service. Only the service decides whether the
            // login succeeds.
            return await authClientService.LoginAsync(model);
        }

        #endregion
    }
}
