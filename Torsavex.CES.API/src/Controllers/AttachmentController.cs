/*
 * Provides one attachment lookup endpoint, protected by the bearer authorization attribute and a
 * permission check. The action stamps the caller's identity from the base class onto the posted
 * AttachmentGetModel. It then returns whatever the attachment service produces.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Services.Interfaces.Attachments;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;


namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// 
    /// </summary>
    [Route("attachment")]
    [AuthorizeAPIBearer]
    [ApiController]
    public class AttachmentController : ApiControllerBase
    {
        private readonly IAttachmentService attachmentService;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="httpContextAccessor"></param>
        /// <param name="correlationContextAccessor"></param>
        /// <param name="attachmentService"></param>
        public AttachmentController(IHttpContextAccessor httpContextAccessor,
                                    ICorrelationContextAccessor correlationContextAccessor,
                                    IAttachmentService attachmentService) : 
                                        base(httpContextAccessor, correlationContextAccessor)
        {
            this.attachmentService = attachmentService;
        }

        #region Methods / Endpoints

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("get")]
        [HasPermission(PermissionsEnum.Acceso_total,
                        PermissionsEnum.ADC_Crear,
                        PermissionsEnum.Ubicaciones_Modificar,
                        PermissionsEnum.Organizaciones_Modificar,
                        PermissionsEnum.PuntosACuidado_Modificar,
                        PermissionsEnum.Servicio_Modificar)] // Permiso total, crear ADC o modificar en cualquier módulo
        public async Task<IActionResult> AttachmentGetAsync([FromBody] AttachmentGetModel model)
        {
            // Any UserIdentity sent in the request body is overwritten with the one built from the
            // token claims. The service therefore sees the authenticated caller, together with the
            // current remote IP address.
            model.UserIdentity = UserIdentity;
            // The HasPermission list above names total access, document creation, and the modify
            // rights of the location, organization, point of care and service modules. The list is
            // wider than for any document action.
            return await attachmentService.GetAsync(model);
        }

        #endregion
    }
}
