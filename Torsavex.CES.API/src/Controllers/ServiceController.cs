/*
 * Serves the HTTP endpoints under the "service" route for versioned services, service types,
 * service categories, result types, recipient types and service associations. Most actions copy
 * the caller's inherited UserIdentity onto the request model, pass the model to one injected
 * service interface, and return that call's GenericApiResponse as the action result.
 * ServiceGetAsync is the exception: it fetches the requested version and the version before it,
 * then attaches a list of changed properties. GetAuxListsAsync fills the editing form's dropdowns
 * by querying thirteen lookup services in turn and returning all of their lists in one payload.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helper;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.CheckLists;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Recipients.Settings;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Domain.Models.Services.ServiceAssociation;
using Torsavex.CES.API.Core.Domain.Models.Services.Settings;
using Torsavex.CES.API.Core.Domain.Models.Settings.ResultTypes;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;
using CheckListService=Torsavex.CES.API.Core.Services.Interfaces.CheckLists;
using OrganizationService = Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using RecipientTypeService=Torsavex.CES.API.Core.Services.Interfaces.Recipients.Settings;
using RefusalTypesService = Torsavex.CES.API.Core.Services.Interfaces.Settings;
using ServiceServices = Torsavex.CES.API.Core.Services.Interfaces.Services;
using Setting = Torsavex.CES.API.Core.Services.Interfaces.Settings;

namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// AuthorizeAPIBearer and HasPermission are project attributes, so their checks are defined
    /// elsewhere. ApiController turns on ASP.NET Core's automatic 400 response for invalid models
    /// and its binding-source inference. Route("service") is the prefix for every action template
    /// below.
    /// </summary>
    [AuthorizeAPIBearer]
    [ApiController]
    [Route("service")]
    public class ServiceController : ApiControllerBase
    {
        /// <summary>
        /// Each field holds one injected dependency and is set only in the constructor. Several
        /// fields serve a single action: serviceRelatedTypesService and settingsService are used
        /// only by GetAuxListsAsync, and checkListService only by GetCheckListAsync.
        /// </summary>
        private readonly ServiceServices.IServiceService serviceService;
        private readonly ServiceServices.IServiceAssociationService serviceAssociationService;
        private readonly ServiceServices.Settings.IServiceTypesService serviceTypesService;
        private readonly ServiceServices.Settings.IServiceCategoriesService serviceCategoriesService;
        private readonly ServiceServices.Settings.IServiceGroupingService serviceGroupingService;
        private readonly ServiceServices.Settings.IServiceRelatedTypesService serviceRelatedTypesService;
        private readonly OrganizationService.IOrganizationService organizationService;
        private readonly Setting.IBusinessEventsService businessEventsService;
        private readonly Setting.ILifeEventsService lifeEventsService;
        /// <summary>
        /// The recipienttype routes use this service for search, get, create, update and delete,
        /// but their HasPermission attributes name the ServiceRelatedType permissions.
        /// </summary>
        private readonly RecipientTypeService.IRecipientTypesService recipientTypesService;
        private readonly Setting.ILegislationsService legislationsService;
        private readonly Setting.IResultTypesService resultTypesService;
        private readonly Setting.ISettingsService settingsService;
        private readonly Setting.IEconomicActivitiesService economicActivitiesService;
        private readonly CheckListService.ICheckListService checkListService;
        private readonly Setting.IRefusalTypesService refusalTypesService;

        /// <summary>
        /// The container supplies every parameter. The two accessors go to ApiControllerBase, which
        /// is where the inherited UserIdentity that the actions read comes from.
        /// </summary>
        public ServiceController(IHttpContextAccessor httpContextAccessor, ICorrelationContextAccessor correlationContextAccessor
            , ServiceServices.IServiceService serviceService
            , ServiceServices.Settings.IServiceTypesService serviceTypesService
            , ServiceServices.Settings.IServiceCategoriesService serviceCategoriesService
            , ServiceServices.Settings.IServiceGroupingService serviceGroupingService
            , ServiceServices.IServiceAssociationService serviceAssociationService
            , Setting.IBusinessEventsService businessEventsService
            , Setting.ILifeEventsService lifeEventsService
            , ServiceServices.Settings.IServiceRelatedTypesService serviceRelatedTypesService
             , RecipientTypeService.IRecipientTypesService recipientTypesService
            , Setting.ILegislationsService legislationsService
            , Setting.IResultTypesService resultTypesService
            , OrganizationService.IOrganizationService organizationService
            , Setting.ISettingsService settingsService
            , Setting.IEconomicActivitiesService economicActivitiesService
            , CheckListService.ICheckListService checkListService
            , Setting.IRefusalTypesService refusalTypesService)
            : base(httpContextAccessor, correlationContextAccessor)
        {
            // Fields are assigned by name, so the assignment order can differ from the parameter
            // order without effect.
            this.serviceService = serviceService;
            this.serviceAssociationService = serviceAssociationService;
            this.serviceTypesService = serviceTypesService;
            this.serviceCategoriesService = serviceCategoriesService;
            this.serviceGroupingService = serviceGroupingService;
            this.serviceRelatedTypesService = serviceRelatedTypesService;
            this.businessEventsService = businessEventsService;
            this.lifeEventsService = lifeEventsService;
            this.organizationService = organizationService;
            this.recipientTypesService = recipientTypesService;
            this.legislationsService = legislationsService;
            this.resultTypesService = resultTypesService;
            this.settingsService = settingsService;
            this.economicActivitiesService = economicActivitiesService;
            this.checkListService = checkListService;
            this.refusalTypesService = refusalTypesService;
        }

        #region Service

        [HttpPost("search")]
        [HasPermission(PermissionsEnum.ServiceEditInformation, PermissionsEnum.ServiceChangeState, PermissionsEnum.ServiceEditRelationships, PermissionsEnum.All)]
        public async Task<IActionResult> ServiceSearchAsync([FromBody] ServiceSearchModel model)
        {
            // Overwriting UserIdentity makes the service see the identity from the current request
            // context, not any value the client sent in the body.
            model.UserIdentity = UserIdentity;

            // The GenericApiResponse from the service is returned unchanged as the IActionResult,
            // carrying whatever code and data the service set.
            return await serviceService.SearchAsync(model);
        }

        [HttpGet("{ServiceId}/{ServiceVersion}")]
        [HasPermission(PermissionsEnum.All, PermissionsEnum.ServiceEditInformation, PermissionsEnum.ServiceChangeState, PermissionsEnum.ServiceEditRelationships)]
        public async Task<IActionResult> ServiceGetAsync([FromRoute] int ServiceId, [FromRoute] int ServiceVersion)
        {
            // Route values bind by name to the ServiceId and ServiceVersion parameters, and the
            // get model is built from them.
            ServiceGetModel model = new()
            {
                ServiceId = ServiceId,
                ServiceVersion = ServiceVersion,
                UserIdentity = UserIdentity
            };

            // The first call fetches the version the client asked for, and its response is what
            // this action returns.
            GenericApiResponse result = await serviceService.GetAsync(model);

            // A non-OK code is returned at once, so no previous version is fetched and no change
            // log is built.
            if (result.Code != ErrorCodes.OK)
            {
                return result;
            }

            // The same model instance is reused with the version lowered by one. For example, a
            // request for version 3 next fetches version 2, and a request for version 1 asks for
            // version 0.
            model.ServiceVersion = model.ServiceVersion - 1;

            // The Code of this second response is not checked. If its Data is not a
            // ServiceGetResultModel, the "as" cast gives null and that null goes to
            // GetDifferentProperties. The "as IList<string>" cast likewise gives null whenever the
            // helper's result is not that type.
            GenericApiResponse oldService = await serviceService.GetAsync(model);

            (result.Data as ServiceGetResultModel).ChangeLog = ObjectHelper.GetDifferentProperties((oldService.Data as ServiceGetResultModel), (result.Data as ServiceGetResultModel)) as IList<string>;

            // ChangeLog was written onto the object inside result.Data, so the response returned
            // here carries the differences.
            return result;
        }

        [HttpPost]
        [HasPermission(PermissionsEnum.ServiceEditInformation)]
        public async Task<IActionResult> ServiceCreateAsync([FromBody] ServiceCreateModel model)
        {
            // UserIdentity comes from the request context, as in the other actions, before the
            // service creates the service record.
            model.UserIdentity = UserIdentity;

            return await serviceService.CreateAsync(model);
        }

        [HttpPut]
        [HasPermission(PermissionsEnum.ServiceEditInformation, PermissionsEnum.ServiceEditRelationships)]
        public async Task<IActionResult> ServiceUpdateAsync([FromBody] ServiceUpdateModel model)
        {
            // Updates require ServiceEditInformation or ServiceEditRelationships per the
            // attribute, and the caller's identity goes with the model.
            model.UserIdentity = UserIdentity;

            return await serviceService.UpdateAsync(model);
        }

        [HttpPut("changestate")]
        [HasPermission(PermissionsEnum.ServiceChangeState, PermissionsEnum.ServiceEditRelationships)]
        public async Task<IActionResult> ServiceChangeStateAsync([FromBody] ServiceChangeStateModel model)
        {
            // The change-state model is sent with the server-side identity.
            model.UserIdentity = UserIdentity;

            // This endpoint always passes false as ChangeStateAsync's second argument, so only
            // other callers of that method can pass true.
            return await serviceService.ChangeStateAsync(model, false);
        }

        [HttpDelete("{ServiceId}/{ServiceVersion}")]
        [HasPermission(PermissionsEnum.ServiceEditInformation)]
        public async Task<IActionResult> ServiceDeleteAsync([FromRoute] int ServiceId, [FromRoute] int ServiceVersion)
        {
            // Delete addresses one version of a service, taking both id and version from the
            // route. No body is read.
            ServiceDeleteModel model = new()
            {
                ServiceId = ServiceId,
                ServiceVersion = ServiceVersion,
                UserIdentity = UserIdentity
            };

            return await serviceService.DeleteAsync(model);
        }

        [HttpPost("history")]
        [HasPermission(PermissionsEnum.ServiceEditInformation, PermissionsEnum.ServiceChangeState, PermissionsEnum.ServiceEditRelationships)]
        public async Task<IActionResult> GetHistoryAsync([FromBody] ServiceGetHistoryModel model)
        {
            // History requests are built from the body, with the identity stamped on the server
            // before the service is called.
            model.UserIdentity = UserIdentity;

            return await serviceService.GetHistoryAsync(model);
        }

        [HttpPost("clone")]
        [HasPermission(PermissionsEnum.ServiceEditInformation)]
        public async Task<IActionResult> CloneAsyn([FromBody] ServiceCloneModel model)
        {
            // Cloning is restricted to ServiceEditInformation per the attribute, the same as
            // create and delete.
            model.UserIdentity = UserIdentity;

            return await serviceService.CloneAsync(model);
        }

        [HttpPost("lists")]
        [HasPermission(PermissionsEnum.All, PermissionsEnum.ServiceEditInformation, PermissionsEnum.ServiceChangeState, PermissionsEnum.ServiceEditRelationships)]
        public async Task<IActionResult> GetAuxListsAsync([FromBody] ListModel model)
        {
            // The thirteen lookups run one after another, each awaited before the next starts, and
            // all receive the same ListModel. UserIdentity is not set on this model, unlike most
            // actions. If any call throws, the exception propagates and no partial payload is
            // returned.
            List<Filter> serviceTypeList = await serviceTypesService.GetListAsync(model);
            List<Filter> serviceCategoryList = await serviceCategoriesService.GetListAsync(model);
            List<Filter> serviceGroupingList = await serviceGroupingService.GetListAsync(model);
            List<Filter> serviceRelatedList = await serviceRelatedTypesService.GetListAsync(model);
            List<Filter> organizationList = await organizationService.GetListAsync(model);
            // Record states come from the general settings service, not from a service-specific
            // lookup.
            List<Filter> stateTypeList = await settingsService.GetRecordStatesListAsync(model);
            List<Filter> businessEventList = await businessEventsService.GetListAsync(model);
            List<Filter> lifeEventList = await lifeEventsService.GetListAsync(model);
            List<Filter> recipientTypeList = await recipientTypesService.GetListAsync(model);
            List<Filter> legislationList = await legislationsService.GetListAsync(model);
            List<Filter> resultTypeList = await resultTypesService.GetListAsync(model);
            List<Filter> economicActivityList = await economicActivitiesService.GetListAsync(model);
            List<Filter> refusalTypeTypeList = await refusalTypesService.GetListAsync(model);

            // The response is always OK once every lookup returns. The anonymous type takes its
            // property names from the local variable names, so renaming a local here renames a
            // field in Data.
            return new GenericApiResponse(ErrorCodes.OK)
            {
                Data = new { serviceTypeList, serviceCategoryList, serviceGroupingList, serviceRelatedList, organizationList, stateTypeList, businessEventList, lifeEventList, recipientTypeList, legislationList, resultTypeList, economicActivityList, refusalTypeTypeList }
            };
        }

        [HttpGet("checklist")]
        [HasPermission(PermissionsEnum.ServiceEditInformation, PermissionsEnum.ServiceEditRelationships)]
        public async Task<IActionResult> GetCheckListAsync()
        {
            // The checklist request takes no client input: identity comes from the context and
            // ObjectTypeId is fixed at 3 for every call.
            CheckListGetModel model = new() { UserIdentity = UserIdentity, ObjectTypeId = 3 };
            return await checkListService.GetCheckListAsync(model);
        }

        [HttpGet("treebranch/{ServiceId}/{ServiceVersion}")]
        [HasPermission(PermissionsEnum.All, PermissionsEnum.ServiceEditInformation, PermissionsEnum.ServiceChangeState, PermissionsEnum.ServiceEditRelationships)]
        public async Task<IActionResult> ServiceGetTreeBranchAsync([FromRoute] int ServiceId, [FromRoute] int ServiceVersion)
        {
            // Only the id and version from the route are wrapped in an IdVersion. No identity or
            // model is passed to GetTreeBranchAsync.
            return await serviceService.GetTreeBranchAsync(new IdVersion(ServiceId, ServiceVersion));
        }

        #endregion Service

        #region ServiceType

        /// <summary>
        /// Service type search accepts the same permission list style as the other search
        /// endpoints, including PermissionsEnum.All.
        /// </summary>
        [HttpPost("servicetype/search")]
        [HasPermission(PermissionsEnum.ServiceTypeListEntity, PermissionsEnum.ServiceTypeEditInformation, PermissionsEnum.All)]
        public async Task<IActionResult> ServiceTypeSearchAsync([FromBody] ServiceTypeSearchModel model)
        {
            model.UserIdentity = UserIdentity;

            return await serviceTypesService.SearchAsync(model);
        }

        /// <summary>
        /// This overload shares the name ServiceTypeSearchAsync with the search action above, but
        /// it is a GET with an id template, so routing tells them apart by verb and path. It
        /// performs a single fetch by id.
        /// </summary>
        [HttpGet("servicetype/{ServiceTypeId}")]
        [HasPermission(PermissionsEnum.ServiceTypeListEntity, PermissionsEnum.ServiceTypeEditInformation)]
        public async Task<IActionResult> ServiceTypeSearchAsync([FromRoute] int ServiceTypeId)
        {
            // The get model is built from the route id plus the server-side identity.
            ServiceTypeGetModel model = new()
            {
                ServiceTypeId = ServiceTypeId,
                UserIdentity = UserIdentity
            };

            return await serviceTypesService.GetAsync(model);
        }

        [HttpPost("servicetype")]
        [HasPermission(PermissionsEnum.ServiceTypeListEntity)]
        public async Task<IActionResult> ServiceTypeCreateAsync([FromBody] ServiceTypeCreateModel model)
        {
            // Creating a service type is listed under ServiceTypeListEntity only.
            model.UserIdentity = UserIdentity;

            return await serviceTypesService.CreateAsync(model);
        }

        [HttpPut("servicetype")]
        [HasPermission(PermissionsEnum.ServiceTypeListEntity)]
        public async Task<IActionResult> ServiceTypeUpdateAsync([FromBody] ServiceTypeUpdateModel model)
        {
            // Updating a service type has the same single permission as create.
            model.UserIdentity = UserIdentity;

            return await serviceTypesService.UpdateAsync(model);
        }

        /// <summary>
        /// Delete names ServiceTypeEditInformation, while create and update name
        /// ServiceTypeListEntity, so a caller can hold rights for one without the other.
        /// </summary>
        [HttpDelete("servicetype/{ServiceTypeId}")]
        [HasPermission(PermissionsEnum.ServiceTypeEditInformation)]
        public async Task<IActionResult> ServiceTypeDeleteAsync([FromRoute] int ServiceTypeId)
        {
            // The delete model carries only the id from the route and the caller's identity.
            ServiceTypeDeleteModel model = new()
            {
                ServiceTypeId = ServiceTypeId,
                UserIdentity = UserIdentity
            };

            return await serviceTypesService.DeleteAsync(model);
        }

        #endregion ServiceType

        #region ServiceCategory

        /// <summary>
        /// Category search follows the same pattern as service type search, with the category
        /// permissions.
        /// </summary>
        [HttpPost("servicecategory/search")]
        [HasPermission(PermissionsEnum.ServiceCategoryListEntity, PermissionsEnum.ServiceCategoryEditInformation, PermissionsEnum.All)]
        public async Task<IActionResult> ServiceCategorySearchAsync([FromBody] ServiceCategorySearchModel model)
        {
            model.UserIdentity = UserIdentity;

            return await serviceCategoriesService.SearchAsync(model);
        }

        /// <summary>
        /// This is an overload named like the search action, routed as GET with an id. It calls
        /// GetAsync, not SearchAsync.
        /// </summary>
        [HttpGet("servicecategory/{ServiceCategoryId}")]
        [HasPermission(PermissionsEnum.ServiceCategoryListEntity, PermissionsEnum.ServiceCategoryEditInformation)]
        public async Task<IActionResult> ServiceCategorySearchAsync([FromRoute] int ServiceCategoryId)
        {
            ServiceCategoryGetModel model = new()
            {
                ServiceCategoryId = ServiceCategoryId,
                UserIdentity = UserIdentity
            };

            // The service's response code and data are passed back unchanged.
            return await serviceCategoriesService.GetAsync(model);
        }

        [HttpPost("servicecategory")]
        [HasPermission(PermissionsEnum.ServiceCategoryListEntity)]
        public async Task<IActionResult> ServiceCategoryCreateAsync([FromBody] ServiceCategoryCreateModel model)
        {
            model.UserIdentity = UserIdentity;

            // Category create is listed under ServiceCategoryListEntity, matching update below.
            return await serviceCategoriesService.CreateAsync(model);
        }

        [HttpPut("servicecategory")]
        [HasPermission(PermissionsEnum.ServiceCategoryListEntity)]
        public async Task<IActionResult> ServiceCategoryUpdateAsync([FromBody] ServiceCategoryUpdateModel model)
        {
            model.UserIdentity = UserIdentity;

            return await serviceCategoriesService.UpdateAsync(model);
        }

        /// <summary>
        /// As with service types, delete names the EditInformation permission rather than
        /// ListEntity.
        /// </summary>
        [HttpDelete("servicecategory/{ServiceCategoryId}")]
        [HasPermission(PermissionsEnum.ServiceCategoryEditInformation)]
        public async Task<IActionResult> ServiceCategoryDeleteAsync([FromRoute] int ServiceCategoryId)
        {
            ServiceCategoryDeleteModel model = new()
            {
                ServiceCategoryId = ServiceCategoryId,
                UserIdentity = UserIdentity
            };

            // The delete is fully delegated, so any not-found or in-use handling lives in the
            // categories service.
            return await serviceCategoriesService.DeleteAsync(model);
        }

        #endregion ServiceCategory

        #region ResultType

        /// <summary>
        /// Result type search uses the result-type permissions and PermissionsEnum.All.
        /// </summary>
        [HttpPost("resulttype/search")]
        [HasPermission(PermissionsEnum.ResultTypeListEntity, PermissionsEnum.ResultTypeEditInformation, PermissionsEnum.All)]
        public async Task<IActionResult> ResultTypeSearchAsync([FromBody] ResultTypeSearchModel model)
        {
            model.UserIdentity = UserIdentity;

            return await resultTypesService.SearchAsync(model);
        }

        /// <summary>
        /// This is the GET-by-id overload sharing the search action's name.
        /// </summary>
        [HttpGet("resulttype/{ResultTypeId}")]
        [HasPermission(PermissionsEnum.ResultTypeListEntity, PermissionsEnum.ResultTypeEditInformation)]
        public async Task<IActionResult> ResultTypeSearchAsync([FromRoute] int ResultTypeId)
        {
            ResultTypeGetModel model = new()
            {
                ResultTypeId = ResultTypeId,
                UserIdentity = UserIdentity
            };

            return await resultTypesService.GetAsync(model);
        }

        /// <summary>
        /// Result type create and update (371) both name ResultTypeListEntity.
        /// </summary>
        [HttpPost("resulttype")]
        [HasPermission(PermissionsEnum.ResultTypeListEntity)]
        public async Task<IActionResult> ResultTypeCreateAsync([FromBody] ResultTypeCreateModel model)
        {
            model.UserIdentity = UserIdentity;

            return await resultTypesService.CreateAsync(model);
        }

        [HttpPut("resulttype")]
        [HasPermission(PermissionsEnum.ResultTypeListEntity)]
        public async Task<IActionResult> ResultTypeUpdateAsync([FromBody] ResultTypeUpdateModel model)
        {
            model.UserIdentity = UserIdentity;

            return await resultTypesService.UpdateAsync(model);
        }

        /// <summary>
        /// Result type delete names ResultTypeEditInformation only.
        /// </summary>
        [HttpDelete("resulttype/{ResultTypeId}")]
        [HasPermission(PermissionsEnum.ResultTypeEditInformation)]
        public async Task<IActionResult> ResultTypeDeleteAsync([FromRoute] int ResultTypeId)
        {
            ResultTypeDeleteModel model = new()
            {
                ResultTypeId = ResultTypeId,
                UserIdentity = UserIdentity
            };

            return await resultTypesService.DeleteAsync(model);
        }

        #endregion ResultType

        #region ServiceRelatedTypes

        /// <summary>
        /// Recipient type search goes to recipientTypesService while checking the
        /// ServiceRelatedType permissions.
        /// </summary>
        [HttpPost("recipienttype/search")]
        [HasPermission(PermissionsEnum.ServiceRelatedTypeListEntity, PermissionsEnum.ServiceRelatedTypeEditInformation, PermissionsEnum.All)]
        public async Task<IActionResult> RecipientTypeSearchAsync([FromBody] RecipientTypeSearchModel model)
        {
            model.UserIdentity = UserIdentity;

            return await recipientTypesService.SearchAsync(model);
        }

        /// <summary>
        /// The recipient type get-by-id reuses the search action's name as an overload.
        /// </summary>
        [HttpGet("recipienttype/{RecipientTypeId}")]
        [HasPermission(PermissionsEnum.ServiceRelatedTypeListEntity, PermissionsEnum.ServiceRelatedTypeEditInformation)]
        public async Task<IActionResult> RecipientTypeSearchAsync([FromRoute] int RecipientTypeId)
        {
            RecipientTypeGetModel model = new()
            {
                RecipientTypeId = RecipientTypeId,
                UserIdentity = UserIdentity
            };

            return await recipientTypesService.GetAsync(model);
        }

        /// <summary>
        /// Recipient type create is listed under ServiceRelatedTypeListEntity.
        /// </summary>
        [HttpPost("recipienttype")]
        [HasPermission(PermissionsEnum.ServiceRelatedTypeListEntity)]
        public async Task<IActionResult> RecipientTypeCreateAsync([FromBody] RecipientTypeCreateModel model)
        {
            model.UserIdentity = UserIdentity;

            return await recipientTypesService.CreateAsync(model);
        }

        [HttpPut("recipienttype")]
        [HasPermission(PermissionsEnum.ServiceRelatedTypeListEntity)]
        public async Task<IActionResult> RecipientTypeUpdateAsync([FromBody] RecipientTypeUpdateModel model)
        {
            model.UserIdentity = UserIdentity;

            return await recipientTypesService.UpdateAsync(model);
        }

        /// <summary>
        /// Recipient type delete names ServiceRelatedTypeEditInformation, mirroring the split in
        /// the other lookup regions.
        /// </summary>
        [HttpDelete("recipienttype/{RecipientTypeId}")]
        [HasPermission(PermissionsEnum.ServiceRelatedTypeEditInformation)]
        public async Task<IActionResult> RecipientTypeDeleteAsync([FromRoute] int RecipientTypeId)
        {
            RecipientTypeDeleteModel model = new()
            {
                RecipientTypeId = RecipientTypeId,
                UserIdentity = UserIdentity
            };

            return await recipientTypesService.DeleteAsync(model);
        }

        #endregion ServiceRelatedTypes

        #region ServiceAssociation

        /// <summary>
        /// Association search accepts the same permission set as the service search endpoint.
        /// </summary>
        [HttpPost("association/search")]
        [HasPermission(PermissionsEnum.ServiceEditInformation, PermissionsEnum.ServiceChangeState, PermissionsEnum.ServiceEditRelationships, PermissionsEnum.All)]
        public async Task<IActionResult> ServiceAssociationSearchAsync([FromBody] ServiceAssociationSearchModel model)
        {
            model.UserIdentity = UserIdentity;

            return await serviceAssociationService.SearchAsync(model);
        }

        /// <summary>
        /// Adding an association is a POST to a verb-named path. It requires ServiceEditInformation
        /// per the attribute.
        /// </summary>
        [HttpPost("association/add")]
        [HasPermission(PermissionsEnum.ServiceEditInformation)]
        public async Task<IActionResult> ServiceAssociationAddAsync([FromBody] ServiceAssociationAddModel model)
        {
            model.UserIdentity = UserIdentity;

            return await serviceAssociationService.AddAsync(model);
        }

        /// <summary>
        /// Remove is also a POST carrying a body model, not an HTTP DELETE, and has the same
        /// permission as add.
        /// </summary>
        [HttpPost("association/remove")]
        [HasPermission(PermissionsEnum.ServiceEditInformation)]
        public async Task<IActionResult> ServiceAssociationRemoveAsync([FromBody] ServiceAssociationRemoveModel model)
        {
            model.UserIdentity = UserIdentity;

            return await serviceAssociationService.RemoveAsync(model);
        }

        /// <summary>
        /// Approval names ServiceChangeState and ServiceEditRelationships, not the edit permission
        /// that add and remove use.
        /// </summary>
        [HttpPost("association/approve")]
        [HasPermission(PermissionsEnum.ServiceChangeState, PermissionsEnum.ServiceEditRelationships)]
        public async Task<IActionResult> ServiceAssociationApproveAsync([FromBody] ServiceAssociationApproveModel model)
        {
            model.UserIdentity = UserIdentity;
            // The approve result from the association service is returned as is.
            return await serviceAssociationService.ApproveAsync(model);
        }
        #endregion ServiceAssociation
    }
}
