/*
 * Exposes HTTP endpoints under "settings" for maintaining reference data: languages, business
 * events, life events, economic activities, legislation, administrative divisions, refusal types,
 * checklist questions and object types. Most handlers follow one path: they take a request model
 * from the JSON body, or build one from an integer route id, stamp it with the caller's
 * UserIdentity, pass it to the matching injected service and return that service's
 * GenericApiResponse unchanged. The languages and divisions endpoints instead assemble their own
 * Ok response from service data. The only state the handlers share is the set of readonly service
 * references set by the constructor, so no endpoint depends on another being called first.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.CheckLists;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Objects;
using Torsavex.CES.API.Core.Domain.Models.Settings.BusinessEvents;
using Torsavex.CES.API.Core.Domain.Models.Settings.EconomicActivities;
using Torsavex.CES.API.Core.Domain.Models.Settings.LifeEvents;
using Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;
using Torsavex.CES.API.Core.Domain.Models.Settings.RefusalTypes;
using Torsavex.CES.API.Core.Services.Interfaces.CheckLists;
using Torsavex.CES.API.Core.Services.Interfaces.Objects;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using CorrelationId;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// Setting Controller
    /// </summary>
    [AuthorizeAPIBearerAttribute]
    [ApiController]
    [Route("settings")]
    public class SettingController : ApiControllerBase
    {
        /// <summary>
        /// Each field holds one injected service and is only read after construction, so concurrent
        /// requests share these references without writing to them. Each service covers one data
        /// area: settings serves languages, divisions serves the division lists and tree, and each
        /// other service backs one route prefix.
        /// </summary>
        private readonly ISettingsService settingsService;
        private readonly IBusinessEventsService businessEventsService;
        private readonly ILifeEventsService lifeEventsService;
        private readonly IEconomicActivitiesService economicActivitiesService;
        private readonly IDivisionsService divisionsService;
        private readonly ILegislationsService legislationsService;
        private readonly IRefusalTypesService refusalTypesService;
        private readonly ICheckListService checkListService;
        private readonly IObjectTypeService objectTypesService;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="httpContextAccessor"></param>
        /// <param name="correlationContextAccessor"></param>
        /// <param name="settingsService"></param>
        /// <param name="businessEventsService"></param>
        /// <param name="lifeEventsService"></param>
        /// <param name="economicActivitiesService"></param>
        /// <param name="divisionsService"></param>
        /// <param name="legislationsService"></param>
        /// <param name="refusalTypesService"></param>
        /// <param name="checkListService"></param>
        public SettingController(IHttpContextAccessor httpContextAccessor,
                                 ICorrelationContextAccessor correlationContextAccessor,
                                 ISettingsService settingsService,
                                 IBusinessEventsService businessEventsService,
                                 ILifeEventsService lifeEventsService,
                                 IEconomicActivitiesService economicActivitiesService,
                                 IDivisionsService divisionsService,
                                 ILegislationsService legislationsService,
                                 IRefusalTypesService refusalTypesService,
                                 ICheckListService checkListService,
                                 IObjectTypeService objectTypesService) : base(httpContextAccessor, correlationContextAccessor)
        {
            // All eleven constructor arguments come from the dependency injection container, and
            // the first two go to the base controller. The remaining nine are stored as they
            // arrive; if one were left unassigned, the handlers that use it would hit a null
            // reference at request time.
            this.settingsService = settingsService;
            this.businessEventsService = businessEventsService;
            this.lifeEventsService = lifeEventsService;
            this.economicActivitiesService = economicActivitiesService;
            this.divisionsService = divisionsService;
            this.legislationsService = legislationsService;
            this.refusalTypesService = refusalTypesService;
            this.checkListService = checkListService;
            this.objectTypesService = objectTypesService;
        }

        /// <summary>
        /// Language list
        /// </summary>
        /// <returns></returns>
        [HttpGet("languages")]
        public async Task<IActionResult> LanguageListAsync()
        {
            // The service result is put straight into Data under ErrorCodes.Ok, so a caller never
            // sees a non-Ok code from this endpoint unless the service call throws. No
            // UserIdentity is passed, and only the class-level bearer attribute guards this route.
            GenericApiResponse result = new GenericApiResponse(ErrorCodes.Ok);
            result.Data= await settingsService.LanguageListAsync();
            return result;
        }

        #region BusinessEvent

        /// <summary>
        /// Business Event search
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("businessevent/search")]
        [HasPermission(PermissionsEnum.ManagingPlatformView, PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> BusinessEventSearchAsync([FromBody] BusinessEventSearchModel model)
        {
            // The identity stored on the model is always the one the base controller resolves for
            // the current request. Any UserIdentity sent in the JSON body is overwritten here, so
            // services should read the caller from this property and not from client input.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await businessEventsService.SearchAsync(model);

            // The service builds the GenericApiResponse, including its error code, so the result
            // of a search, such as an empty page or a failure, is decided there and not in this
            // controller.
            return (response);
        }

        /// <summary>
        /// Get Business Event
        /// </summary>
        /// <param name="BusinessEventId"></param>
        /// <returns></returns>
        [HttpGet("businessevent/{BusinessEventId}")]
        [HasPermission(PermissionsEnum.ManagingPlatformView, PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> BusinessEventGetAsync([FromRoute] int BusinessEventId)
        {
            // The route segment is bound to an int before this line runs. Under ApiController, a
            // value such as "abc" fails model binding and gets an automatic 400 response, so the
            // service only ever receives a parsed integer id.
            BusinessEventGetModel model = new() { BusinessEventId = BusinessEventId, UserIdentity = UserIdentity };
            GenericApiResponse response = await businessEventsService.GetAsync(model);
            return (response);
        }

        /// <summary>
        /// Create Business Event
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("businessevent")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> BusinessEventCreateAsync([FromBody] BusinessEventCreateModel model)
        {
            // Create and update carry only the ManagingPlatformView permission value, while search
            // and get list both View and ManagingPlatformDlete. Changing these attribute arguments
            // changes which callers the HasPermission attribute lets through.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await businessEventsService.CreateAsync(model);

            return (response);
        }

        /// <summary>
        /// Update Business Event
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("businessevent")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> BusinessEventUpdateAsync([FromBody] BusinessEventUpdateModel model)
        {
            // Update takes the record's id from the body model and not from the route, so the PUT
            // route has no id segment; the service must find the target record from the model
            // itself.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await businessEventsService.UpdateAsync(model);

            return (response);
        }

        /// <summary>
        /// Delete Business Event
        /// </summary>
        /// <param name="BusinessEventId"></param>
        /// <returns></returns>
        [HttpDelete("businessevent/{BusinessEventId}")]
        [HasPermission(PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> BusinessEventDeleteAsync([FromRoute] int BusinessEventId)
        {
            // The delete model is built only from the route id and the caller identity, because
            // the DELETE route has no body. The attribute here lists only ManagingPlatformDlete,
            // so a caller who holds only ManagingPlatformView is not listed for this route.
            BusinessEventDeleteModel model = new() { UserIdentity = UserIdentity, BusinessEventId = BusinessEventId };
            GenericApiResponse response = await businessEventsService.DeleteAsync(model);
            return (response);
        }

        #endregion BusinessEvent

        #region Life Event


        /// <summary>
        /// Life event search
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("lifeevent/search")]
        [HasPermission(PermissionsEnum.ManagingPlatformView, PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> LifeEventSearchAsync([FromBody] LifeEventSearchModel model)
        {
            // Life events follow the same pattern as business events: the caller identity is
            // copied onto the body model before the call, so lifeEventsService receives who is
            // searching.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await lifeEventsService.SearchAsync(model);

            return (response);
        }

        /// <summary>
        /// Get Life Event
        /// </summary>
        /// <param name="LifeEventId"></param>
        /// <returns></returns>
        [HttpGet("lifeevent/{LifeEventId}")]
        [HasPermission(PermissionsEnum.ManagingPlatformView, PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> LifeEventGetAsync([FromRoute] int LifeEventId)
        {
            // The route value LifeEventId fills the get model's id. Reusing the model type keeps
            // the service signature the same as for the other entity areas.
            LifeEventGetModel model = new() { LifeEventId = LifeEventId, UserIdentity = UserIdentity };
            GenericApiResponse response = await lifeEventsService.GetAsync(model);
            return (response);
        }

        /// <summary>
        /// Create Life Event
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("lifeevent")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> LifeEventCreateAsync([FromBody] LifeEventCreateModel model)
        {
            // The create model arrives from the JSON body; apart from setting UserIdentity, the
            // controller does not change it, so validation of the remaining fields happens in
            // model binding or in the service.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await lifeEventsService.CreateAsync(model);

            return (response);
        }

        /// <summary>
        /// Update Life Event
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("lifeevent")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> LifeEventUpdateAsync([FromBody] LifeEventUpdateModel model)
        {
            // As with business events, the PUT carries the id inside the body model, and the
            // identity stamp is the only change made before forwarding.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await lifeEventsService.UpdateAsync(model);
            return (response);
        }

        /// <summary>
        /// Delete LifeEvent
        /// </summary>
        /// <param name="LifeEventId"></param>
        /// <returns></returns>
        [HttpDelete("lifeevent/{LifeEventId}")]
        [HasPermission(PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> LifeEventDeleteAsync([FromRoute] int LifeEventId)
        {
            // A route such as lifeevent/7 gives LifeEventId = 7, which goes into the delete model
            // together with the current UserIdentity.
            LifeEventDeleteModel model = new() { UserIdentity = UserIdentity, LifeEventId = LifeEventId };
            GenericApiResponse response = await lifeEventsService.DeleteAsync(model);
            return (response);
        }

        #endregion Life Event

        #region EconomicActivities 

        /// <summary>
        /// Economic Activity search
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("economicactivity/search")]
        [HasPermission(PermissionsEnum.ManagingPlatformView, PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> EconomicActivitySearchAsync([FromBody] EconomicActivitySearchModel model)
        {
            // Economic activity search binds its filters from the body; the identity is set first
            // so the service can take the caller into account when it runs the query.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await economicActivitiesService.SearchAsync(model);

            return (response);
        }

        /// <summary>
        /// Get Economic Activity
        /// </summary>
        /// <param name="EconomicActivityId"></param>
        /// <returns></returns>
        [HttpGet("economicactivity/{economicactivityid}")]
        [HasPermission(PermissionsEnum.ManagingPlatformView, PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> EconomicActivitySearchAsync([FromRoute] int EconomicActivityId)
        {
            // The route template spells the segment as {economicactivityid} while the parameter is
            // EconomicActivityId; ASP.NET Core matches route value names case-insensitively, so
            // the value still binds. This method shares its name with the POST search above, and
            // attribute routing picks between them by verb and template, not by method name.
            EconomicActivityGetModel model = new() { EconomicActivityId = EconomicActivityId, UserIdentity = UserIdentity };
            GenericApiResponse response = await economicActivitiesService.GetAsync(model);
            return (response);
        }

        /// <summary>
        /// Create Economic Activity
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("economicactivity")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> EconomicActivityCreateAsync([FromBody] EconomicActivityCreateModel model)
        {
            // Create requires only ManagingPlatformView, as in the other areas; the body model is
            // forwarded once UserIdentity is set.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await economicActivitiesService.CreateAsync(model);

            return (response);
        }

        /// <summary>
        /// Update EconomicActivity 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("economicactivity")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> EconomicActivityUpdateAsync([FromBody] EconomicActivityUpdateModel model)
        {
            // The update model carries its own id, so the PUT route economicactivity has no path
            // parameter.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await economicActivitiesService.UpdateAsync(model);
            return (response);
        }

        /// <summary>
        /// Delete Economic Activity
        /// </summary>
        /// <param name="economicActivityId"></param>
        /// <returns></returns>
        [HttpDelete("economicactivity/{economicActivityId}")]
        [HasPermission(PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> EconomicActivityDeleteAsync([FromRoute] int economicActivityId)
        {
            // The lowercase route name economicActivityId binds to the matching parameter and is
            // copied into EconomicActivityGetModel's sibling delete model with the caller
            // identity.
            EconomicActivityDeleteModel model = new() { EconomicActivityId = economicActivityId, UserIdentity = UserIdentity };
            GenericApiResponse response = await economicActivitiesService.DeleteAsync(model);
            return (response);
        }

        #endregion EconomicActivities 

        #region Legislation 


        /// <summary>
        /// Legislation search
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("legislation/search")]
        public async Task<IActionResult> LegislationSearchAsync([FromBody] LegislationSearchModel model)
        {
            // The legislation search and get endpoints carry no HasPermission attribute, so only
            // the class-level bearer attribute applies to them; the create, update and delete
            // endpoints below do list permissions.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await legislationsService.SearchAsync(model);

            return (response);
        }

        /// <summary>
        /// Get Legislation
        /// </summary>
        /// <param name="legislationId"></param>
        /// <returns></returns>
        [HttpGet("legislation/{legislationId}")]
        public async Task<IActionResult> LegislationSearchAsync([FromRoute] int legislationId)
        {
            // Like the economic activity get, this method reuses the search method's name and is
            // told apart by its GET verb and the {legislationId} route segment.
            LegislationGetModel model = new() { LegislationId = legislationId, UserIdentity = UserIdentity };
            GenericApiResponse response = await legislationsService.GetAsync(model);
            return (response);
        }

        /// <summary>
        /// Create Legislation
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("legislation")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> LegislationCreateAsync([FromBody] LegislationCreateModel model)
        {
            // The caller identity is added to the create model before it goes to
            // legislationsService.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await legislationsService.CreateAsync(model);

            return (response);
        }

        /// <summary>
        /// Update Legislation 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("legislation")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> LegislationUpdateAsync([FromBody] LegislationUpdateModel model)
        {
            // The id for the record to change comes from the body model; the controller adds only
            // the caller identity.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await legislationsService.UpdateAsync(model);
            return (response);
        }

        /// <summary>
        /// Delete Legislation
        /// </summary>
        /// <param name="legislationId"></param>
        /// <returns></returns>
        [HttpDelete("legislation/{legislationId}")]
        [HasPermission(PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> LegislationDeleteAsync([FromRoute] int legislationId)
        {
            // The route id and caller identity make up the whole delete request.
            LegislationDeleteModel model = new() { LegislationId = legislationId, UserIdentity = UserIdentity };
            GenericApiResponse response = await legislationsService.DeleteAsync(model);
            return (response);
        }

        #endregion Legislation

        #region Division

        /// <summary>
        /// Get Type list
        /// </summary>
        /// <returns></returns>
        [HttpGet("divisions")]
        [HasPermission(PermissionsEnum.ManagingPlatformView, PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> DivisionsListAsync([FromQuery] ListModel model)
        {
            // The five service calls are awaited one after another, so the response time is
            // roughly the sum of all five. The query-string ListModel only affects the division
            // type list; the three level lists use fixed DivisionTypeEnum values, and the
            // hierarchical tree is fetched without parameters, so query parameters cannot narrow
            // those four.
            List<Filter> divisionTypeList = await divisionsService.GetTypeListAsync(model);
            List<Filter> divisionIslandList = await divisionsService.GetListAsync(DivisionTypeEnum.Island);
            List<Filter> divisionCountyList = await divisionsService.GetListAsync(DivisionTypeEnum.County);
            List<Filter> divisionParishList = await divisionsService.GetListAsync(DivisionTypeEnum.Parish);
            List<FilterNode> divisionTree = await divisionsService.GetDivisionHierarchicalTreeAsync();
            // The payload is an anonymous object, so the JSON property names come from its member
            // names. The tree member takes its name from the divisionTree variable, and renaming
            // that variable renames the property that clients receive.
            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = new
                {
                    DivisionTypeList = divisionTypeList,
                    divisionIslandList = divisionIslandList,
                    divisionCountyList = divisionCountyList,
                    divisionParishList = divisionParishList,
                    divisionTree
                }
            };
        }

        #endregion

        #region RefusalType

        /// <summary>
        /// RefusalType search
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("refusaltype/search")]
        [HasPermission(PermissionsEnum.ManagingPlatformView, PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> RefusalTypeSearchAsync([FromBody] RefusalTypeSearchModel model)
        {
            // The caller identity is set on the body model before the refusal type search is
            // forwarded.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await refusalTypesService.SearchAsync(model);

            return (response);
        }

        /// <summary>
        /// Get RefusalType
        /// </summary>
        /// <param name="RefusalTypeId"></param>
        /// <returns></returns>
        [HttpGet("refusaltype/{RefusalTypeId}")]
        [HasPermission(PermissionsEnum.ManagingPlatformView, PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> RefusalTypeSearchAsync([FromRoute] int RefusalTypeId)
        {
            // Another overload that shares a name with its POST search; the GET verb and the
            // {RefusalTypeId} segment select it.
            RefusalTypeGetModel model = new() { RefusalTypeId = RefusalTypeId, UserIdentity = UserIdentity };
            GenericApiResponse response = await refusalTypesService.GetAsync(model);
            return (response);
        }

        /// <summary>
        /// Create RefusalType
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("refusaltype")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> RefusalTypeCreateAsync([FromBody] RefusalTypeCreateModel model)
        {
            // Create and update for refusal types require only ManagingPlatformView, like the
            // other editable areas.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await refusalTypesService.CreateAsync(model);

            return (response);
        }

        /// <summary>
        /// Update RefusalType 
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("refusaltype")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> RefusalTypeUpdateAsync([FromBody] RefusalTypeUpdateModel model)
        {
            // The update model carries the refusal type id, so the PUT route has no id segment.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await refusalTypesService.UpdateAsync(model);
            return (response);
        }

        /// <summary>
        /// Delete RefusalType
        /// </summary>
        /// <param name="RefusalTypeId"></param>
        /// <returns></returns>
        [HttpDelete("refusaltype/{RefusalTypeId}")]
        [HasPermission(PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> RefusalTypeDeleteAsync([FromRoute] int RefusalTypeId)
        {
            // A request to refusaltype/3 produces RefusalTypeId = 3 together with the current
            // identity.
            RefusalTypeDeleteModel model = new() { RefusalTypeId = RefusalTypeId, UserIdentity = UserIdentity };
            GenericApiResponse response = await refusalTypesService.DeleteAsync(model);
            return (response);
        }

        #endregion

        #region CheckList

        /// <summary>
        /// Get CheckList
        /// </summary>
        /// <returns></returns>
        [HttpPost("checklist/search")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> SearchCheckListQuestionAsync([FromBody] CheckListQuestionSearchModel model)
        {
            // Checklist search uses POST with a body model. Unlike the other search endpoints, its
            // attribute lists only ManagingPlatformView.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await checkListService.SearchCheckListQuestionAsync(model);

            return (response);
        }

        /// <summary>
        /// Add CheckList
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("checklist")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> AddCheckListQuestionAsync([FromBody] CheckListQuestionAddModel model)
        {
            // New checklist questions come from the body; the service decides the stored result
            // and the response code.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await checkListService.AddCheckListQuestionAsync(model);

            return (response);
        }

        /// <summary>
        /// Update CheckList
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("checklist")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> UpdateCheckListQuestionAsync([FromBody] CheckListQuestionUpdateModel model)
        {
            // Update forwards the whole body model with the identity stamped, so the question to
            // change is identified from inside the model.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await checkListService.UpdateCheckListQuestionAsync(model);

            return (response);
        }

        /// <summary>
        /// Delete CheckList
        /// </summary>
        /// <param name="QuestionId"></param>
        /// <returns></returns>
        [HttpDelete("checklist/{QuestionId}")]
        [HasPermission(PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> DeleteCheckListQuestionAsync([FromRoute] int QuestionId)
        {
            // The route parameter is named QuestionId, but the model field is CheckListQuestionId.
            // A request to checklist/12 sets CheckListQuestionId = 12.
            CheckListQuestionDeleteModel model = new() { CheckListQuestionId = QuestionId, UserIdentity = UserIdentity };
            GenericApiResponse response = await checkListService.DeleteCheckListQuestionAsync(model);

            return (response);
        }

        #endregion

        #region ObjectType

        /// <summary>
        /// Get ObjectType by ObjectType Id
        /// </summary>
        /// <param name="ObjectTypeId"></param>
        /// <returns></returns>
        [HttpGet("objecttype/{ObjectTypeId}")]
        [HasPermission(PermissionsEnum.ManagingPlatformView, PermissionsEnum.ManagingPlatformDlete)]
        public async Task<IActionResult> ObjectTypeGetAsync([FromRoute] int ObjectTypeId)
        {
            // Object types expose only get and update here; no create, delete or search route is
            // defined for them in this controller.
            ObjectTypeGetModel model = new() { ObjectTypeId = ObjectTypeId, UserIdentity = UserIdentity };
            GenericApiResponse response = await objectTypesService.GetAsync(model);
            return (response);
        }

        /// <summary>
        /// Update ObjectType
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("objecttype")]
        [HasPermission(PermissionsEnum.ManagingPlatformView)]
        public async Task<IActionResult> ObjectTypeUpdateAsync([FromBody] ObjectTypeUpdateModel model)
        {
            // The caller identity is set on the update model, and the service's response is
            // returned without change.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await objectTypesService.UpdateAsync(model);
            return (response);
        }

        #endregion

    }
}
