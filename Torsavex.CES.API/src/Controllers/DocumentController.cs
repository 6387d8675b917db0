/*
 * Document controller behind bearer authorization. Each action builds or receives a request model,
 * stamps the caller's UserIdentity on it and forwards it to a service; the service's response is
 * returned directly. The single-document read also fetches the previous version and attaches a
 * property-level change log. The lists action gathers four lookup lists from separate services
 * into one response. The checklist action asks the checklist service for a fixed object type.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helper;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.CheckLists;
using Torsavex.CES.API.Core.Domain.Models.Documents;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Services.Interfaces.CheckLists;
using Torsavex.CES.API.Core.Services.Interfaces.Documents;
using Torsavex.CES.API.Core.Services.Interfaces.Documents.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;


namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// 
    /// </summary>
    [Route("document")]
    [AuthorizeAPIBearer]
    [ApiController]
    public class DocumentController : ApiControllerBase
    {
        /// <summary>
        /// Of the six injected services, only the document service backs the create, read, update
        /// and delete actions. The others serve the lookup lists and the checklist.
        /// </summary>
        private readonly IDocumentService documentService;
        private readonly IDocumentTypesService documentTypesService;
        private readonly IOrganizationService organizationService;
        private readonly ISettingsService settingsService;
        private readonly ICheckListService checkListService;
        private readonly IRefusalTypesService refusalTypesService;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="httpContextAccessor"></param>
        /// <param name="correlationContextAccessor"></param>
        /// <param name="documentService"></param>
        /// <param name="documentTypesService"></param>
        /// <param name="organizationService"></param>
        /// <param name="settingsService"></param> 
        /// <param name="refusalTypesService"></param>
        /// <param name="checkListService"></param>
        public DocumentController(IHttpContextAccessor httpContextAccessor,
                                 ICorrelationContextAccessor correlationContextAccessor,
                                 IDocumentService documentService,
                                 IDocumentTypesService documentTypesService,
                                 IOrganizationService organizationService,
                                 ISettingsService settingsService,
                                 IRefusalTypesService refusalTypesService,
                                 ICheckListService checkListService) :
                                    base(httpContextAccessor, correlationContextAccessor)
        {
            this.documentService = documentService;
            this.documentTypesService = documentTypesService;
            this.organizationService = organizationService;
            this.settingsService = settingsService;
            this.checkListService = checkListService;
            this.refusalTypesService = refusalTypesService;
        }

        #region Endpoints

        /// <summary>
        /// Endpoint que realiza la consulta de una lista de documentos en función de los filtros recibidos
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        /// <response code="200">Retorna una lista de documentos junto con el total</response>
        /// <response code="500">Error en la consulta de los documentos</response>  
        /// <response code="401">Token is missing</response>    
        [HttpPost("search")]
        [HasPermission(PermissionsEnum.ADC_Crear,
                        PermissionsEnum.ADC_Procesar, 
                        PermissionsEnum.ADC_Modificar,
                        PermissionsEnum.Acceso_total)] // Permiso crear, procesar, modificar, total
        public async Task<IActionResult> DocumentSearchAsync([FromBody] DocumentSearchModel model)
        {
            // The identity from the token replaces any identity in the posted filters before the
            // search runs.
            model.UserIdentity = UserIdentity;
            return await documentService.SearchAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="DocumentId"></param>
        /// <param name="DocumentVersion"></param>
        /// <returns></returns>
        [HttpGet("{DocumentId}/{DocumentVersion}")]
        [HasPermission(PermissionsEnum.Acceso_total,
                        PermissionsEnum.ADC_Crear,
                        PermissionsEnum.ADC_Procesar,
                        PermissionsEnum.ADC_Modificar)] // Cualquier Permiso 
        public async Task<IActionResult> DocumentGetAsync([FromRoute] int DocumentId, [FromRoute] int DocumentVersion)
        {
            // Route values fill the model, so the id and version come from the URL segments and
            // not from a body.
            var model = new DocumentGetModel
            {
                DocumentId = DocumentId,
                DocumentVersion = DocumentVersion,
                UserIdentity = UserIdentity,
            };
            // The requested version is loaded first. This response object is the one the action
            // finally returns.
            var newDocument = await documentService.GetAsync(model);
            // On any code other than SUCCESS, the response goes back unchanged and the previous
            // version is never requested.
            if (newDocument.Code != Core.Domain.Enums.ErrorCodes.SUCCESS)
                return newDocument;

            // The same model is reused for the older version. Example: a request for document 10,
            // version 3 first loads version 3; this decrement makes the next call load version 2.
            model.DocumentVersion -= 1;
            // GetDifferentProperties compares the older result with the newer one, and its output
            // becomes the ChangeLog of the newer result. The as-casts yield null when Data is not
            // a DocumentGetResultModel.
            var oldDocument = await documentService.GetAsync(model);
            (newDocument.Data as DocumentGetResultModel).ChangeLog = ObjectHelper.GetDifferentProperties(oldDocument.Data as DocumentGetResultModel, newDocument.Data as DocumentGetResultModel);
                        
            // The response holds the requested version with its change log filled in.
            return newDocument;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [HasPermission(PermissionsEnum.ADC_Crear)] // Permiso Crear
        public async Task<IActionResult> DocumentCreateAsync([FromBody] DocumentCreateModel model)
        {
            // Only the create permission is listed. The identity comes from the token, not from
            // the body.
            model.UserIdentity = UserIdentity;
            return await documentService.CreateAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut]
        [HasPermission(PermissionsEnum.ADC_Crear, PermissionsEnum.ADC_Modificar)] // Permiso crear, modificar
        public async Task<IActionResult> DocumentUpdateAsync([FromBody] DocumentUpdateModel model)
        {
            // The attribute lists the create and modify permissions. The caller's identity is set
            // before the service call.
            model.UserIdentity = UserIdentity;
            return await documentService.UpdateAsync(model);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param> 
        /// <returns></returns>
        [HttpPut("changestate")]
        [HasPermission(PermissionsEnum.ADC_Procesar, PermissionsEnum.ADC_Modificar)] // Permiso procesar, modificar
        public async Task<IActionResult> DocumentChangeStateAsync([FromBody] DocumentChangeStateModel model)
        {
            // State changes list the process and modify permissions but not create.
            model.UserIdentity = UserIdentity;
            return await documentService.ChangeStateAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="DocumentId"></param>
        /// <param name="DocumentVersion"></param>
        /// <returns></returns>
        [HttpDelete("{DocumentId}/{DocumentVersion}")]
        [HasPermission(PermissionsEnum.ADC_Crear)] // Permiso crear
        public async Task<IActionResult> DocumentDeleteAsync([FromRoute] int DocumentId, [FromRoute] int DocumentVersion)
        {
            // Deletion targets one version, named by the id and version pair in the route. Only
            // the create permission is listed.
            var model = new DocumentDeleteModel
            {
                DocumentId = DocumentId,
                DocumentVersion = DocumentVersion,
                UserIdentity = UserIdentity,
            };

            return await documentService.DeleteAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("history")]
        [HasPermission(PermissionsEnum.ADC_Crear,
                        PermissionsEnum.ADC_Procesar,
                        PermissionsEnum.ADC_Modificar)] // Cualquier permiso ADC
        public async Task<IActionResult> GetHistoryAsync([FromBody] DocumentGetHistoryModel model)
        {
            // History lists the three document permissions but not total access, unlike search,
            // get and lists.
            model.UserIdentity = UserIdentity;
            return await documentService.GetHistoryAsync(model);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("clone")]
        [HasPermission(PermissionsEnum.ADC_Crear)] // Permiso crear
        public async Task<IActionResult> CloneAsyn([FromBody] DocumentCloneModel model)
        {
            // Cloning lists only the create permission. The service receives the posted clone
            // model with the caller's identity.
            model.UserIdentity = UserIdentity;
            return await documentService.CloneAsync(model);
        }

        /// <summary>
        /// Endpoint que realiza la consulta de una lista auxiliares para mantenimiento del documento en específico
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("lists")]
        [HasPermission(PermissionsEnum.Acceso_total,
                        PermissionsEnum.ADC_Crear,
                        PermissionsEnum.ADC_Procesar,
                        PermissionsEnum.ADC_Modificar)] // Permiso total, crear, procesar, modificar
        public async Task<IActionResult> GetAuxListsAsync([FromBody] ListModel model)
        {
            // The four lookups run one after another on the same ListModel. An exception from any
            // of them ends the action before a response is built. No UserIdentity is set on this
            // model.
            var documentTypeList = await documentTypesService.GetListAsync(model);
            var organizationList = await organizationService.GetListAsync(model);
            var stateTypeList = await settingsService.GetRecordStatesListAsync(model);
            var refusalTypeList = await refusalTypesService.GetListAsync(model);

            // Once all four calls return, the response carries SUCCESS. The four results become
            // properties of an anonymous object, named after the local variables.
            return new GenericApiResponse(Core.Domain.Enums.ErrorCodes.SUCCESS)
            {
                Data = new
                {
                    documentTypeList,
                    organizationList,
                    stateTypeList,
                    refusalTypeList
                }
            };
        }
        /// <summary>
        ///  Endpoint que realiza la consulta de los features para un check list de documentos
        /// </summary>
        /// <returns></returns>
        /// <response code="200">Retorna una lista de features</response>
        /// <response code="500">Error en la consulta de los features</response>  
        /// <response code="401">Token is missing</response>  
        [HttpGet("checklist")]
        [HasPermission(PermissionsEnum.ADC_Crear,
                        PermissionsEnum.ADC_Modificar)] // Permiso crear, modificar
        public async Task<IActionResult> GetCheckListAsync()
        {
            // Nothing is taken from the request: object type 5 is fixed, and only the caller's
            // identity changes.
            var model = new CheckListGetModel
            {
                ObjectTypeId = 5,
                UserIdentity = UserIdentity
            };

            return await checkListService.GetCheckListAsync(model);
        }

        #endregion
    }
}
