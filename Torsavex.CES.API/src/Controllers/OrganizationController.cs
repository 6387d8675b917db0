/*
 * ASP.NET Core controller under the "organizations" route that exposes HTTP endpoints for
 * organizations, organization types and organization related types, plus lookup lists, a checklist
 * and a tree branch. Most actions follow one pattern: put the caller's UserIdentity on the request
 * model, pass the model to the matching injected service, and return that service's result as the
 * action result without changing it. Access is gated by the class-level AuthorizeAPIBearer
 * attribute and by a HasPermission attribute on each action naming the permissions tied to it. Two
 * actions do more: OrganizationGetAsync fetches the previous version to attach a change log, and
 * GetAuxListsAsync gathers many lookup lists into one response.
 */
using CorrelationId.Abstractions;
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.CheckLists;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Locations;
using Torsavex.CES.API.Core.Domain.Models.Organizations;
using Torsavex.CES.API.Core.Domain.Models.Organizations.Settings;
using Torsavex.CES.API.Core.Services.Interfaces;
using Torsavex.CES.API.Core.Services.Interfaces.CheckLists;
using Torsavex.CES.API.Core.Services.Interfaces.Locations;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;

namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// Every action route below is relative to this prefix, so the search endpoint is POST
    /// organizations/organization/search. ApiController turns on attribute-routing requirements and
    /// automatic 400 responses when model binding fails validation, before the action body runs.
    /// </summary>
    [Route("organizations")]
    [AuthorizeAPIBearer]
    [ApiController]

    public class OrganizationController : ApiControllerBase
    {
        /// <summary>
        /// One readonly field per service, each set once in the constructor and only read by the
        /// actions after that.
        /// </summary>
        private readonly IOrganizationService organizationService;
        private readonly IOrganizationTypesService organizationTypesService;
        private readonly IOrganizationRelatedTypesService organizationRelatedTypesService;
        private readonly IEconomicActivitiesService economicActivitiesService;
        private readonly IContactScopesService contactScopesService;
        private readonly IContactTypesService contactTypesService;
        private readonly ISettingsService settingsService;
        private readonly IDivisionsService divisionsService;
        private readonly ILocationService locationService;
        private readonly ICheckListService checkListService;
        private readonly IRefusalTypesService refusalTypesService;
        /// <summary>
        /// All dependencies come from the DI container; the HTTP context and correlation accessors
        /// go to ApiControllerBase and the rest are stored in the fields above. Adding a service
        /// means adding a parameter, a field and an assignment here.
        /// </summary>
        public OrganizationController(Microsoft.AspNetCore.Http.IHttpContextAccessor httpContextAccessor, CorrelationId.Abstractions.ICorrelationContextAccessor correlationContextAccessor, Core.Services.Interfaces.Organizations.Settings.IOrganizationTypesService organizationTypesService, Core.Services.Interfaces.Organizations.Settings.IOrganizationRelatedTypesService organizationRelatedTypesService, Core.Services.Interfaces.Settings.IEconomicActivitiesService economicActivitiesService, Core.Services.Interfaces.Settings.ISettingsService settingsService, Core.Services.Interfaces.Settings.IContactScopesService contactScopesService, Core.Services.Interfaces.Settings.IContactTypesService contactTypesService, Core.Services.Interfaces.Settings.IDivisionsService divisionsService, Core.Services.Interfaces.Locations.ILocationService locationService, Core.Services.Interfaces.Organizations.IOrganizationService organizationService, Core.Services.Interfaces.Settings.IRefusalTypesService refusalTypesService, ICheckListService checkListService) : base(httpContextAccessor, correlationContextAccessor)
        {
            this.economicActivitiesService = economicActivitiesService;
            this.organizationRelatedTypesService = organizationRelatedTypesService;
            this.organizationTypesService = organizationTypesService;
            this.contactScopesService = contactScopesService;
            this.contactTypesService = contactTypesService;
            this.settingsService = settingsService;
            this.divisionsService = divisionsService;
            this.locationService = locationService;
            this.organizationService = organizationService;
            this.checkListService = checkListService;
            this.refusalTypesService = refusalTypesService;
        }

        #region Organizações

        /// <summary>
        /// Pesquisa de Organizações
        /// </summary>
        ///grupo de Entidades
        [HttpPost("organization/search")]
        [HasPermission(PermissionsEnum.Organizations_Write, PermissionsEnum.Organizations_Publish, PermissionsEnum.Organizations_WriteandPublish, PermissionsEnum.EntityDatabaseManagement_Publish, PermissionsEnum.Service_DataConsumption)]
        public async Task<IActionResult> OrganizationSearchAsync([FromBody] OrganizationSearchModel model)
        {
            // UserIdentity is assigned after the body is bound, so any value a client sends in
            // that property is overwritten by the server-side identity before the service sees it.
            model.UserIdentity = UserIdentity;
            var result = await organizationService.SearchAsync(model);
            return result;
        }

        /// <summary>
        /// Detalhe da Organizações
        /// </summary>
        ///grupo de Entidades
        [HttpGet("organization/{OrganizationId}/{OrganizationVersion}")]
        [HasPermission(PermissionsEnum.Service_DataConsumption,
          PermissionsEnum.Organizations_Write,
          PermissionsEnum.Organizations_Publish,
          PermissionsEnum.Organizations_WriteandPublish, PermissionsEnum.EntityDatabaseManagement_Publish)]
        public async Task<IActionResult> OrganizationGetAsync([FromRoute] int OrganizationId, [FromRoute] int OrganizationVersion)
        {
            // The request model is built from the two route values instead of a body, so the
            // identity comes only from the base class here.
            var model = new OrganizationGetModel() { OrganizationId = OrganizationId, OrganizationVersion = OrganizationVersion, UserIdentity = UserIdentity };
            var newOrganization = await organizationService.GetAsync(model);
            // Any non-success result from the service is returned as is, and the change-log step
            // below is skipped.
            if (newOrganization.Code != ErrorCodes.Success)
                return newOrganization;

            // The previous version is only looked up for an approved record with a version above
            // 1; for example, approved version 3 is compared with version 2, while version 1 has
            // no predecessor and gets no change log.
            if ((newOrganization.Data as OrganizationGetResultModel).RecordStateTypeId == (int)RecordStateTypeEnum.Approved && model.OrganizationVersion > 1)
            {
                // The same model object is reused for the second lookup by lowering its version,
                // which is safe because the first result has already been fetched.
                model.OrganizationVersion = model.OrganizationVersion - 1;
                // GetDifferentProperties compares the older and newer result models, and its
                // output is stored as ChangeLog on the newer version's data.
                var oldOrganization = await organizationService.GetAsync(model);
                (newOrganization.Data as OrganizationGetResultModel).ChangeLog = Core.Domain.Helper.ObjectHelper.GetDifferentProperties(oldOrganization.Data as OrganizationGetResultModel, newOrganization.Data as OrganizationGetResultModel);
            }
            // The returned object is the newer version's response in all cases; ChangeLog is only
            // filled in on the approved, version-above-1 path.
            return newOrganization;
        }

        /// <summary>
        /// Criar Organização
        /// </summary>
        ///grupo de Entidades
        [HttpPost("organization")]
        [HasPermission(PermissionsEnum.Organizations_Write)]
        public async Task<IActionResult> OrganizationCreateAsync([FromBody] OrganizationCreateModel model)
        {
            // Same pattern as search: the server-side identity replaces any client value before
            // the create call.
            model.UserIdentity = UserIdentity;
            var result = await organizationService.CreateAsync(model);
            return result;
        }

        /// <summary>
        /// Atualizar Organização
        /// </summary>
        ///grupo de Entidades
        [HttpPut("organization")]
        [HasPermission(PermissionsEnum.Organizations_Write, PermissionsEnum.Organizations_WriteandPublish, PermissionsEnum.EntityDatabaseManagement_Publish)]
        public async Task<IActionResult> OrganizationUpdateAsync([FromBody] OrganizationUpdateModel model)
        {
            // The update body carries the record to change; the identity is set here so the
            // service can attribute the change.
            model.UserIdentity = UserIdentity;
            var result = await organizationService.UpdateAsync(model);
            return result;
        }

        /// <summary>
        /// Atualizar estado da Organização
        /// </summary>
        ///grupo de Entidades
        [HttpPut("organization/changestate")]
        [HasPermission(PermissionsEnum.Organizations_Write,
          PermissionsEnum.Organizations_Publish,
          PermissionsEnum.Organizations_WriteandPublish, PermissionsEnum.EntityDatabaseManagement_Publish)]
        public async Task<IActionResult> OrganizationChangeStateAsync([FromBody] OrganizationChangeStateModel model)
        {
            // The state change is described entirely by the body, with the identity added here.
            model.UserIdentity = UserIdentity;
            // The second argument is fixed to false for every call from this endpoint.
            var result = await organizationService.ChangeStateAsync(model, false);
            return result;
        }

        /// <summary>
        /// Eliminar rascunho Organização
        /// </summary>
        ///grupo de Entidades
        [HttpDelete("organization/{OrganizationId}/{OrganizationVersion}")]
        [HasPermission(PermissionsEnum.Organizations_Write)]
        public async Task<IActionResult> OrganizationDeleteAsync([FromRoute] int OrganizationId, [FromRoute] int OrganizationVersion)
        {
            // Delete takes both the id and the version from the route, so one specific version is
            // targeted rather than the whole organization.
            var model = new OrganizationDeleteModel() { OrganizationId = OrganizationId, OrganizationVersion = OrganizationVersion, UserIdentity = UserIdentity };
            var result = await organizationService.DeleteAsync(model);
            return result;
        }

        /// <summary>
        /// Histórico das tabelas da Entidade
        /// </summary>
        ///grupo de Entidades
        [HttpPost("organization/history")]
        [HasPermission(PermissionsEnum.Organizations_Write,
         PermissionsEnum.Organizations_Publish,
         PermissionsEnum.Organizations_WriteandPublish, PermissionsEnum.EntityDatabaseManagement_Publish)]
        public async Task<IActionResult> GetHistoryAsync([FromBody] OrganizationGetHistoryModel model)
        {
            // History lookup follows the same stamp-and-delegate pattern, with the filter coming
            // from the body.
            model.UserIdentity = UserIdentity;
            var result = await organizationService.GetHistoryAsync(model);
            return result;
        }

        /// <summary>
        /// Clonar Organização
        /// </summary>
        ///grupo de Entidades
        [HttpPost("organization/clone")]
        [HasPermission(PermissionsEnum.Organizations_Write)]
        public async Task<IActionResult> CloneAsyn([FromBody] OrganizationCloneModel model)
        {
            // The clone request is passed on with the caller's identity; what is copied is decided
            // by the service.
            model.UserIdentity = UserIdentity;
            var result = await organizationService.CloneAsync(model);
            return result;
        }


        /// <summary>
        /// Listas auxiliares da Organização
        /// </summary>
        ///grupo de Entidades
        [HttpPost("organization/lists")]
        [HasPermission(PermissionsEnum.Service_DataConsumption,
          PermissionsEnum.Organizations_Write,
          PermissionsEnum.Organizations_Publish,
          PermissionsEnum.Organizations_WriteandPublish, PermissionsEnum.EntityDatabaseManagement_Publish)]
        public async Task<IActionResult> GetAuxListsAsync([FromBody] ListModel model)
        {

            // Each lookup is awaited before the next starts, so the calls run one after another.
            // The same ListModel from the body is passed to most of them, and unlike the other
            // actions no UserIdentity is set on it here.
            var organizationList = await organizationService.GetListAsync(model);

            // One service is called four times with different OrganizationGroupTypeEnum values,
            // giving a separate organization type list for each group.
            var organizationRegionalPublicAdministrationTypeList = await organizationTypesService.GetListAsync(model, OrganizationGroupTypeEnum.RegionalPublicAdministration);
            var organizationLocalAuthoritiesTypeList = await organizationTypesService.GetListAsync(model, OrganizationGroupTypeEnum.LocalAuthorities);
            var organizationLegislativeAssemblyTypeList = await organizationTypesService.GetListAsync(model, OrganizationGroupTypeEnum.LegislativeAssembly);
            var organizationRegionalPublicBusinessSectorTypeList = await organizationTypesService.GetListAsync(model, OrganizationGroupTypeEnum.RegionalPublicBusinessSector);

            // Related organization types are fetched with the same list model as the organization
            // list.
            var organizationRelatedTypeList = await organizationRelatedTypesService.GetListAsync(model);

            // Economic activities and record states both come from settings services and take the
            // same list model.
            var economicActivityList = await economicActivitiesService.GetListAsync(model);
            var stateTypeList = await settingsService.GetRecordStatesListAsync(model);

            // Contact scopes and contact types are separate lists, each from its own service.
            var contactScopeList = await contactScopesService.GetListAsync(model);
            var contactTypeList = await contactTypesService.GetListAsync(model);
            var divisionTypeList = await divisionsService.GetTypeListAsync(model);
            // Island, county and parish lists are fetched by DivisionTypeEnum alone, without the
            // list model.
            var divisionIslandList = await divisionsService.GetListAsync(DivisionTypeEnum.Island);
            var divisionCountyList = await divisionsService.GetListAsync(DivisionTypeEnum.County);
            var divisionParishList = await divisionsService.GetListAsync(DivisionTypeEnum.Parish);
            // Locations come from the location service using the same list model.
            var locationList = await locationService.GetListAsync(model);

            // The hierarchical division tree is fetched with no arguments, in addition to the flat
            // per-type lists above.
            var divisionList = await divisionsService.GetDivisionHierarchicalTreeAsync();

            // Refusal types are the last list and are added to the response like the others.
            var refusalTypeList = await refusalTypesService.GetListAsync(model);

            // The response code is set to Success without checking the individual results. Data is
            // an anonymous object, so each list appears under a property named after its local
            // variable, and renaming a variable changes the response shape.
            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = new { organizationList, organizationRegionalPublicAdministrationTypeList, organizationLocalAuthoritiesTypeList, organizationLegislativeAssemblyTypeList, organizationRegionalPublicBusinessSectorTypeList, organizationRelatedTypeList, economicActivityList, stateTypeList, contactScopeList, contactTypeList, divisionTypeList, divisionIslandList, divisionCountyList, divisionParishList, locationList, divisionList, refusalTypeList }
            };

        }

        /// <summary>
        /// The checklist route takes no input; the object type is fixed to Organization so the
        /// checklist service returns the organization checklist for the current identity.
        /// </summary>
        [HttpGet("checklist")]
        [HasPermission(PermissionsEnum.Organizations_Write,
         PermissionsEnum.Organizations_WriteandPublish)]
        public async Task<IActionResult> GetCheckListAsync()
        {
            var result = await checkListService.GetCheckListAsync(new CheckListGetModel() { ObjectTypeId = (int)ObjectTypeEnum.Organization, UserIdentity = UserIdentity });
            return result;
        }

        [HttpGet("organization/treebranch/{OrganizationId}/{OrganizationVersion}")]
        [HasPermission(PermissionsEnum.Service_DataConsumption,
      PermissionsEnum.Organizations_Write,
      PermissionsEnum.Organizations_Publish,
      PermissionsEnum.Organizations_WriteandPublish, PermissionsEnum.EntityDatabaseManagement_Publish)]
        public async Task<IActionResult> OrganizationGetTreeBranchAsync([FromRoute] int OrganizationId, [FromRoute] int OrganizationVersion)
        {
            // Id and version are wrapped in an IdVersion value and passed on; no user identity is
            // sent to the service for this call.
            var result = await organizationService.GetTreeBranchAsync(new IdVersion(OrganizationId, OrganizationVersion));
            return result;
        }

        #endregion

        #region Tipo de Organizações

        /// <summary>
        /// Pesquisa de Tipos de Organizações
        /// </summary>
        ///grupo de Entidades
        [HttpPost("organizationtype/search")]
        [HasPermission(PermissionsEnum.OrganizationTypes_Write, PermissionsEnum.OrganizationTypes_Read)]
        public async Task<IActionResult> OrganizationTypeSearchAsync([FromBody] OrganizationTypeSearchModel model)
        {
            // Organization type search uses its own permission pair, OrganizationTypes_Write or
            // OrganizationTypes_Read, instead of the organization permissions.
            model.UserIdentity = UserIdentity;
            var result = await organizationTypesService.SearchAsync(model);
            return result;
        }

        /// <summary>
        /// Detalhe da Tipo de Organizações
        /// </summary>
        ///grupo de Entidades
        [HttpGet("organizationtype/{OrganizationTypeId}")]
        [HasPermission(PermissionsEnum.OrganizationTypes_Write, PermissionsEnum.OrganizationTypes_Read, PermissionsEnum.Service_DataConsumption)]
        public async Task<IActionResult> OrganizationTypeSearchAsync([FromRoute] int OrganizationTypeId)
        {
            // This method has the same name as the search action above but a different parameter
            // list, so the two are C# overloads; it does a get by id, not a search.
            var result = await organizationTypesService.GetAsync(new OrganizationTypeGetModel { OrganizationTypeId = OrganizationTypeId, UserIdentity = UserIdentity });
            return result;
        }

        /// <summary>
        /// Criar Tipo de Organização
        /// </summary>
        ///grupo de Entidades
        [HttpPost("organizationtype")]
        [HasPermission(PermissionsEnum.OrganizationTypes_Write)]
        public async Task<IActionResult> OrganizationTypeCreateAsync([FromBody] OrganizationTypeCreateModel model)
        {
            // Create uses only OrganizationTypes_Write, narrower than the read and search
            // permissions.
            model.UserIdentity = UserIdentity;
            var result = await organizationTypesService.CreateAsync(model);
            return result;
        }

        /// <summary>
        /// Atualizar Tipo de Organização
        /// </summary>
        ///grupo de Entidades
        [HttpPut("organizationtype")]
        [HasPermission(PermissionsEnum.OrganizationTypes_Write)]
        public async Task<IActionResult> OrganizationTypeUpdateAsync([FromBody] OrganizationTypeUpdateModel model)
        {
            // Update follows the same stamp-and-delegate pattern with the model from the body.
            model.UserIdentity = UserIdentity;
            var result = await organizationTypesService.UpdateAsync(model);
            return result;
        }

        /// <summary>
        /// Eliminar Tipo de Organização
        /// </summary>
        ///grupo de Entidades
        [HttpDelete("organizationtype/{OrganizationTypeId}")]
        [HasPermission(PermissionsEnum.OrganizationTypes_Write)]
        public async Task<IActionResult> OrganizationTypeDeleteAsync([FromRoute] int OrganizationTypeId)
        {
            // Delete builds its model from the route id and identity, so no request body is read.
            var result = await organizationTypesService.DeleteAsync(new OrganizationTypeDeleteModel { OrganizationTypeId = OrganizationTypeId, UserIdentity = UserIdentity });
            return result;
        }

        #endregion

        #region Tipo de Relação de Organizações


        /// <summary>
        /// Pesquisa de Tipos de Relação de Organizações
        /// </summary>
        ///grupo de Entidades
        [HttpPost("organizationrelatedtype/search")]
        [HasPermission(PermissionsEnum.OrganizationTypes_Write, PermissionsEnum.OrganizationTypes_Read)]
        public async Task<IActionResult> OrganizationRelatedTypeSearchAsync([FromBody] OrganizationRelatedTypeSearchModel model)
        {
            // Related-type endpoints reuse the OrganizationTypes permissions rather than having
            // permissions of their own.
            model.UserIdentity = UserIdentity;
            var result = await organizationRelatedTypesService.SearchAsync(model);
            return result;
        }


        /// <summary>
        /// Detalhe da Tipo de Relação de Organizações
        /// </summary>
        ///grupo de Entidades
        [HttpGet("organizationrelatedtype/{OrganizationRelatedTypeId}")]
        [HasPermission(PermissionsEnum.OrganizationTypes_Write, PermissionsEnum.OrganizationTypes_Read, PermissionsEnum.Service_DataConsumption)]
        public async Task<IActionResult> OrganizationRelatedTypeSearchAsync([FromRoute] int OrganizationRelatedTypeId)
        {
            // As with organization types, this get-by-id action shares its method name with the
            // search action and differs only in its parameters.
            var result = await organizationRelatedTypesService.GetAsync(new OrganizationRelatedTypeGetModel { OrganizationRelatedTypeId = OrganizationRelatedTypeId, UserIdentity = UserIdentity });
            return result;
        }

        /// <summary>
        /// Criar Tipo de Relação de Organização
        /// </summary>
        ///grupo de Entidades
        [HttpPost("organizationrelatedtype")]
        [HasPermission(PermissionsEnum.OrganizationTypes_Write)]
        public async Task<IActionResult> OrganizationRelatedTypeCreateAsync([FromBody] OrganizationRelatedTypeCreateModel model)
        {
            // Create requires OrganizationTypes_Write and passes the body model with the caller's
            // identity.
            model.UserIdentity = UserIdentity;
            var result = await organizationRelatedTypesService.CreateAsync(model);
            return result;
        }

        /// <summary>
        /// Atualizar Tipo de Relação de Organização
        /// </summary>
        ///grupo de Entidades
        [HttpPut("organizationrelatedtype")]
        [HasPermission(PermissionsEnum.OrganizationTypes_Write)]
        public async Task<IActionResult> OrganizationRelatedTypeUpdateAsync([FromBody] OrganizationRelatedTypeUpdateModel model)
        {
            // Update follows the same pattern, with the identity replacing any client-sent value.
            model.UserIdentity = UserIdentity;
            var result = await organizationRelatedTypesService.UpdateAsync(model);
            return result;
        }

        /// <summary>
        /// Eliminar Tipo de Relação de Organização
        /// </summary>
        ///grupo de Entidades
        [HttpDelete("organizationrelatedtype/{OrganizationRelatedTypeId}")]
        [HasPermission(PermissionsEnum.OrganizationTypes_Write)]
        public async Task<IActionResult> OrganizationRelatedTypeDeleteAsync([FromRoute] int OrganizationRelatedTypeId)
        {
            // Delete takes the id only from the route and sends it with the identity to the
            // related types service.
            var result = await organizationRelatedTypesService.DeleteAsync(new OrganizationRelatedTypeDeleteModel { OrganizationRelatedTypeId = OrganizationRelatedTypeId, UserIdentity = UserIdentity });
            return result;
        }

        #endregion
    }
}
