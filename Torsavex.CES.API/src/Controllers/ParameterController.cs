using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Parameters;
using Torsavex.CES.API.Core.Services.Interfaces.Parameters;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Controllers
{
    [Route("parameter")]
    [AuthorizeAPIBearer]
    [ApiController]
    public class ParameterController : ApiControllerBase
    {
        private readonly IParameterService parameterService;
        private readonly ISettingsService settingsService;
        public ParameterController(
            IHttpContextAccessor httpContextAccessor,
            ICorrelationContextAccessor correlationContextAccessor,
            IParameterService parameterService,
            ISettingsService settingsService)
            : base(httpContextAccessor, correlationContextAccessor)
        {
            this.parameterService = parameterService;
            this.settingsService = settingsService;
        }

        /// <summary>
        /// Returns the API version.
        /// </summary>
        /// <returns>API version.</returns>
        /// <response code="200">OK</response>
        [HttpGet]
        [AllowAnonymous]
        public async Task<IActionResult> GetVersion()
        {
            // Reads the file version attribute of this API assembly, not the assembly version, so
            // it reports the value stamped at build time.
            var version = (AssemblyFileVersionAttribute)Assembly.GetExecutingAssembly()
                                                                .GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)
                                                                .FirstOrDefault();

            // AllowAnonymous on this action overrides the class-level bearer requirement, so the
            // version is served without a token.
            return Ok(version.Version);
        }

        /// <summary>
        /// Searches and lists the existent parameters in the DataBase for each Parameter in the model.
        /// </summary>
        /// <param name="model">Contains the filters by Parameter that helps to find existent and non existent parameters.</param>
        /// <returns>Parameters in the Database.</returns>
        /// <response code="200">OK</response>
        /// <response code="401">Unauthorized</response>
        /// <response code="500">Internal Server Error</response>
        [HttpPost("search")]
        [HasPermission(PermissionsEnum.SETTINGS_GET, PermissionsEnum.SETTINGS_SET)]
        public async Task<IActionResult> SearchAsync([FromBody] ParameterSearchModel model)
        {
            // The identity is always taken from the authenticated request and overwrites any value
            // sent in the body, so callers cannot act under another identity.
            model.UserIdentity = UserIdentity;
            var result = await parameterService.SearchAsync(model);

            return result;
        }

        /// <summary>
        /// Selects a series of parameters by id and update of same the value by the respective field (Int, Decimal or String) present in the model.
        /// </summary>
        /// <param name="model">Contains parameters values for updated.</param>
        /// <returns>Updated parameters values in the Database.</returns>
        /// <response code="200">OK</response>
        /// <response code="401">Unauthorized</response>
        /// <response code="500">Internal Server Error</response>
        [HttpPut]
        [HasPermission(PermissionsEnum.SETTINGS_GET, PermissionsEnum.SETTINGS_SET)]
        public async Task<IActionResult> UpdateAsync([FromBody] ParameterUpdateModel model)
        {
            // Overwritten from the request for the same reason as in SearchAsync, before the
            // service applies the updates.
            model.UserIdentity = UserIdentity;
            var result = await parameterService.UpdateAsync(model);

            return result;
        }

        /// <summary>
        /// Returns a parameter in the Database on filter by ID.
        /// </summary>
        /// <param name="parameterId">Id of the parameter that is to be returned.</param>
        /// <returns>Searched parameter.</returns>
        [HttpGet("{parameterId}")]
        public async Task<IActionResult> GetAsync([FromRoute] int parameterId)
        {
            // A GET carries no body, so the model is built from the route id and then given the
            // caller's identity like the body-bound actions.
            var model = new ParameterGetModel { ParameterId = parameterId };

            model.UserIdentity = UserIdentity;
            var result = await parameterService.GetAsync(model);

            return result;
        }

        /// <summary>
        /// Returns a list of parameters in the Database on filter by name.
        /// </summary>
        /// <param name="model">Parameters name and value current of parameter for get available parameter options.</param>
        /// <returns>List of parameters types.</returns>
        /// <response code="200">OK</response>
        /// <response code="401">Unauthorized</response>
        /// <response code="500">Internal Server Error</response>
        [HttpPost("lists")]
        [HasPermission(PermissionsEnum.SETTINGS_GET, PermissionsEnum.SETTINGS_SET)]
        public async Task<IActionResult> GetAuxListsAsync([FromBody] ListModel model)
        {
            var result = await settingsService.ParameterTypeListAsync(model);
            // The list is wrapped in an object so the JSON data holds a "list" property, not a
            // bare array, and ErrorCodes.None marks success.
            return new GenericApiResponse(ErrorCodes.None) { Data = new { list = result } };
        }

        /// <summary>
        /// Clear Redis cache.
        /// </summary>
        [HttpDelete("clear")]
        public async Task ClearAsync()
        {
            // The action returns no value, so the framework answers with an empty success response
            // once the clear completes.
            await parameterService.ClearParametersInRedisAsync();
        }
    }
}
