/*
 * Import controller behind bearer authorization. Four PUT actions accept the same ImportModel,
 * stamp the caller's identity on it, and call the import method that matches the route segment:
 * organization, location, service or point of care. Three GET actions let the caller list import
 * statuses, read one status by id, or fetch a status file by id. The GET actions carry no
 * permission attribute, so only the class-level bearer attribute applies to them.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models.Imports;
using Torsavex.CES.API.Core.Services.Interfaces.Imports;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// 
    /// </summary>
    [Route("import")]
    [AuthorizeAPIBearer]
    [ApiController]
    public class ImportController : ApiControllerBase
    {
        private readonly IImportService importService;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="httpContextAccessor"></param>
        /// <param name="correlationContextAccessor"></param>
        /// <param name="importService"></param>
        public ImportController(IHttpContextAccessor httpContextAccessor,
                                    ICorrelationContextAccessor correlationContextAccessor,
                                    IImportService importService) :
                                        base(httpContextAccessor, correlationContextAccessor)
        {
            this.importService = importService;
        }

        #region Methods / Endpoints

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("organization")]
        [HasPermission(PermissionsEnum.Organizaciones_Modificar,
                        PermissionsEnum.Organizaciones_Consultar,
                        PermissionsEnum.Organizaciones_Agregar,
                        PermissionsEnum.Organizaciones_Importar)] // Organizaciones
        public async Task<IActionResult> ImportOrganizationAsync([FromBody] ImportModel model)
        {
            // The organization import also lists the Importar right along with modify, consult and
            // add. The other three imports list only modify, consult and add for their own module.
            model.UserIdentity = UserIdentity;
            return await importService.ImportOrganizationAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("location")]
        [HasPermission(PermissionsEnum.Ubicaciones_Modificar,
                        PermissionsEnum.Ubicaciones_Consultar,
                        PermissionsEnum.Ubicaciones_Agregar)] // Ubicaciones
        public async Task<IActionResult> ImportLocationAsync([FromBody] ImportModel model)
        {
            // Same steps as the organization import, routed to the location import. The token's
            // identity replaces any identity sent in the body.
            model.UserIdentity = UserIdentity;
            return await importService.ImportLocationAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("service")]
        [HasPermission(PermissionsEnum.Servicio_Modificar,
                        PermissionsEnum.Servicio_Consultar,
                        PermissionsEnum.Servicio_Agregar)] // Servicios
        public async Task<IActionResult> ImporServiceAsync([FromBody] ImportModel model)
        {
            // Import for the service module. The identity from the token replaces any identity
            // posted with the model.
            model.UserIdentity = UserIdentity;
            return await importService.ImportServiceAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("pointofcare")]
        [HasPermission(PermissionsEnum.PuntosACuidado_Modificar,
                        PermissionsEnum.PuntosACuidado_Consultar,
                        PermissionsEnum.PuntosACuidado_Agregar)] // PuntosACuidado
        public async Task<IActionResult> ImportPointOfCareAsync([FromBody] ImportModel model)
        {
            // The point of care import follows the same steps, with its own module's permissions.
            model.UserIdentity = UserIdentity;
            return await importService.ImportPointOfCareAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> SearchImportStatusAsync()
        {
            // Statuses are looked up by the caller's user id, so the result depends on who calls.
            // Reading UserIdentity here also builds it from the claims on first use.
            return await importService.SearchImportStatusAsync(UserIdentity.Id);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetImportStatusAsync([FromRoute] string id)
        {
            // Only the route string reaches the service; the caller's identity is not passed
            // along.
            return await importService.GetImportStatusAsync(id);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("file/{id}")]
        public async Task<IActionResult> GetImportStatusFileAsync([FromRoute] string id)
        {
            // Fetches the file tied to an import status by a string route id. The service's
            // response is returned directly, whatever content it holds.
            return await importService.GetImportStatusFileAsync(id);
        }
        #endregion
    }
}
