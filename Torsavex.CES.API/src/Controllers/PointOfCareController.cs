/*
 * Exposes HTTP endpoints under the "poc" route for point-of-care records, their channel types and
 * their associations, plus lookup lists and a checklist. Each action is guarded by HasPermission.
 * Where a request model is used, the action stamps it with the inherited UserIdentity and hands it
 * to one injected service, whose IActionResult is returned unchanged. The single-record read is
 * the exception: it fetches the requested version and the one before it, then attaches a
 * property-level change log. The only state shared across requests is the set of injected services
 * held in readonly fields.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helper;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Channels.Settings;
using Torsavex.CES.API.Core.Domain.Models.CheckLists;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare.PointOfCareAssociation;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Channels.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.CheckLists;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// Every action route below is relative to this prefix; for example, the channel type search is
    /// reached at poc/channeltype/search.
    /// </summary>
    [Route("poc")]
    [AuthorizeAPIBearer]
    [ApiController]
    public class PointOfCareController : ApiControllerBase
    {
        /// <summary>
        /// Services are supplied through the constructor and only read afterwards. Each action
        /// delegates to one of them, except the lists endpoint, which calls seven.
        /// </summary>
        private readonly IPointOfCareService pointOfCareService;
        private readonly IPointOfCareAssociationService pointOfCareAssociationService;
        private readonly IOrganizationService organizationService;
        private readonly ISettingsService settingsService;
        private readonly IChannelTypesService channelTypesService;
        private readonly IContactScopesService contactScopesService;
        private readonly IContactTypesService contactTypesService;
        private readonly IDivisionsService divisionsService;
        private readonly ICheckListService checkListService;
        private readonly IRefusalTypesService refusalTypesService;


        /// <summary>
        /// The HTTP and correlation accessors go only to ApiControllerBase, and UserIdentity, used
        /// by nearly every action, is inherited from it rather than declared here. The remaining
        /// services are stored in the matching fields.
        /// </summary>
        public PointOfCareController(
            IHttpContextAccessor httpContextAccessor,
            ICorrelationContextAccessor correlationContextAccessor,
            IPointOfCareService pointOfCareService,
            IPointOfCareAssociationService pointOfCareAssociationService,
            IOrganizationService organizationService,
            ISettingsService settingsService,
            IChannelTypesService channelTypesService,
            IContactScopesService contactScopesService,
            IContactTypesService contactTypesService,
            IDivisionsService divisionsService,
            IRefusalTypesService refusalTypesService,
            ICheckListService checkListService) :
                base(httpContextAccessor, correlationContextAccessor)
        {
            this.pointOfCareService = pointOfCareService;
            this.pointOfCareAssociationService = pointOfCareAssociationService;
            this.organizationService = organizationService;
            this.settingsService = settingsService;
            this.channelTypesService = channelTypesService;
            this.contactScopesService = contactScopesService;
            this.contactTypesService = contactTypesService;
            this.divisionsService = divisionsService;
            this.checkListService = checkListService;
            this.refusalTypesService = refusalTypesService;
        }


        [HttpPost("search")]
        [HasPermission(PermissionsEnum.Creating, PermissionsEnum.StateChanging, PermissionsEnum.Updating, PermissionsEnum.All)]
        public async Task<IActionResult> PointOfCareSearchAsync([FromBody] PointOfCareSearchModel model)
        {
            // Overwrites whatever identity the request body carried, so the search service sees
            // the identity the controller resolved for this request rather than a client-supplied
            // value; the same pattern repeats in the body-based actions below.
            model.UserIdentity = UserIdentity;

            return await pointOfCareService.SearchAsync(model);
        }

        [HttpGet("{PointOfCareId}/{PointOfCareVersion}")]
        [HasPermission(PermissionsEnum.All, PermissionsEnum.Creating, PermissionsEnum.StateChanging, PermissionsEnum.Updating)]
        public async Task<IActionResult> PointOfCareGetAsync([FromRoute] int PointOfCareId, [FromRoute] int PointOfCareVersion)
        {
            // Id, version and identity all come from the route and the controller, since a GET
            // carries no body to bind a model from.
            var model = new PointOfCareGetModel
            {
                PointOfCareId = PointOfCareId,
                PointOfCareVersion = PointOfCareVersion,
                UserIdentity = UserIdentity,
            };

            var newPoc = await pointOfCareService.GetAsync(model);

            // If the requested version cannot be read, its error response is returned as is and no
            // comparison with an earlier version is attempted.
            if (newPoc.Code != ErrorCodes.NoError)
            {
                return newPoc;
            }

            // Reuses the same model to ask for the preceding version. A request for version 3
            // reads version 3 first, then this decrement turns the model into version 2 for the
            // second call.
            model.PointOfCareVersion--;

            // Both payloads are cast with as to PointOfCareGetResultModel and compared by
            // ObjectHelper.GetDifferentProperties. The result is stored on the newer record's
            // ChangeLog, so the response describes what differs from the version before it.
            var previousPoc = await pointOfCareService.GetAsync(model);

            (newPoc.Data as PointOfCareGetResultModel).ChangeLog = ObjectHelper.GetDifferentProperties((previousPoc.Data as PointOfCareGetResultModel), (newPoc.Data as PointOfCareGetResultModel));

            // The response returned is the one from the first fetch, now carrying the change log.
            return newPoc;
        }

        [HttpPost]
        [HasPermission(PermissionsEnum.Creating)]
        public async Task<IActionResult> PointOfCareCreateAsync([FromBody] PointOfCareCreateModel model)
        {
            model.UserIdentity = UserIdentity;

            return await pointOfCareService.CreateAsync(model);
        }

        [HttpPut]
        [HasPermission(PermissionsEnum.Creating, PermissionsEnum.Updating)]
        public async Task<IActionResult> PointOfCareUpdateAsync([FromBody] PointOfCareUpdateModel model)
        {
            model.UserIdentity = UserIdentity;

            return await pointOfCareService.UpdateAsync(model);
        }

        [HttpPut("changestate")]
        [HasPermission(PermissionsEnum.StateChanging, PermissionsEnum.Updating)]
        public async Task<IActionResult> PointOfCareChangeStateAsync([FromBody] PointOfCareChangeStateModel model)
        {
            model.UserIdentity = UserIdentity;

            // The second argument is fixed to false for every call arriving through this endpoint.
            return await pointOfCareService.ChangeStateAsync(model, false);
        }

        [HttpDelete("{PointOfCareId}/{PointOfCareVersion}")]
        [HasPermission(PermissionsEnum.Creating)]
        public async Task<IActionResult> PointOfCareDeleteAsync([FromRoute] int PointOfCareId, [FromRoute] int PointOfCareVersion)
        {
            // Built from route values alone, in the same way as the versioned read, so the id and
            // version in the URL decide which record the service deletes.
            var model = new PointOfCareDeleteModel
            {
                PointOfCareId = PointOfCareId,
                PointOfCareVersion = PointOfCareVersion,
                UserIdentity = UserIdentity,
            };

            return await pointOfCareService.DeleteAsync(model);
        }

        [HttpPost("history")]
        [HasPermission(PermissionsEnum.Creating, PermissionsEnum.StateChanging, PermissionsEnum.Updating)]
        public async Task<IActionResult> GetHistoryAsync([FromBody] PointOfCareGetHistoryModel model)
        {
            model.UserIdentity = UserIdentity;

            return await pointOfCareService.GetHistoryAsync(model);
        }

        [HttpPost("clone")]
        [HasPermission(PermissionsEnum.Creating)]
        public async Task<IActionResult> CloneAsyn([FromBody] PointOfCareCloneModel model)
        {
            model.UserIdentity = UserIdentity;

            return await pointOfCareService.CloneAsync(model);
        }

        [HttpPost("lists")]
        [HasPermission(PermissionsEnum.All, PermissionsEnum.Creating, PermissionsEnum.StateChanging, PermissionsEnum.Updating)]
        public async Task<IActionResult> GetAuxListsAsync([FromBody] ListModel model)
        {
            // Each lookup is awaited in turn, so the seven queries run one after another rather
            // than in parallel. The same ListModel goes to every list service except the division
            // tree, which takes no arguments.
            List<Filter> channelTypeList = await channelTypesService.GetListAsync(model);
            List<Filter> organizationList = await organizationService.GetListAsync(model);
            List<Filter> stateTypeList = await settingsService.GetRecordStatesListAsync(model);
            List<Filter> contactScopeList = await contactScopesService.GetListAsync(model);
            List<Filter> contactTypeList = await contactTypesService.GetListAsync(model);
            List<FilterNode> divisionList = await divisionsService.GetDivisionHierarchicalTreeAsync();
            List<Filter> refusalTypeList = await refusalTypesService.GetListAsync(model);

            // The lists are wrapped in an anonymous object whose member names come from the local
            // variable names, so renaming a variable changes the member names in the Data payload
            // sent back.
            return new GenericApiResponse(ErrorCodes.NoError) { Data = new { channelTypeList, organizationList, stateTypeList, contactScopeList, contactTypeList, divisionList, refusalTypeList } };
        }

        [HttpGet("checklist")]
        [HasPermission(PermissionsEnum.Creating, PermissionsEnum.Updating)]
        public async Task<IActionResult> GetCheckListAsync()
        {
            // ObjectTypeId is fixed to 4 for every checklist request made here; the client has no
            // way to choose another value through this endpoint.
            var model = new CheckListGetModel
            {
                ObjectTypeId = 4,
                UserIdentity = UserIdentity,
            };

            return await checkListService.GetCheckListAsync(model);
        }

        [HttpGet("treebranch/{PointOfCareId}/{PointOfCareVersion}")]
        [HasPermission(PermissionsEnum.All, PermissionsEnum.Creating, PermissionsEnum.StateChanging, PermissionsEnum.Updating)]
        public async Task<IActionResult> PointOfCareGetTreeBranchAsync([FromRoute] int PointOfCareId, [FromRoute] int PointOfCareVersion)
        {
            // Unlike the other versioned reads, this passes an IdVersion straight to the service
            // and attaches no UserIdentity.
            return await pointOfCareService.GetTreeBranchAsync(new IdVersion(PointOfCareId, PointOfCareVersion));
        }

        #region CHANNELTYPE
        /// <summary>
        /// Channel type actions use their own ChannelType permissions instead of the point-of-care
        /// ones used above.
        /// </summary>
        [HttpPost("channeltype/search")]
        [HasPermission(PermissionsEnum.ChannelTypeCreating, PermissionsEnum.ChannelTypeUpdating, PermissionsEnum.All)]
        public async Task<IActionResult> ChannelTypeSearchAsync([FromBody] ChannelTypeSearchModel model)
        {
            model.UserIdentity = UserIdentity;

            return await channelTypesService.SearchAsync(model);
        }

        /// <summary>
        /// Shares its name with the search action but is an overload taking a route id; it reads
        /// one channel type through GetAsync rather than searching.
        /// </summary>
        [HttpGet("channeltype/{ChannelTypeId}")]
        [HasPermission(PermissionsEnum.ChannelTypeCreating, PermissionsEnum.ChannelTypeUpdating)]
        public async Task<IActionResult> ChannelTypeSearchAsync([FromRoute] int ChannelTypeId)
        {
            var model = new ChannelTypeGetModel
            {
                ChannelTypeId = ChannelTypeId,
                UserIdentity = UserIdentity,
            };

            return await channelTypesService.GetAsync(model);
        }

        [HttpPost("channeltype")]
        [HasPermission(PermissionsEnum.ChannelTypeCreating)]
        public async Task<IActionResult> ChannelTypeCreateAsync([FromBody] ChannelTypeCreateModel model)
        {
            model.UserIdentity = UserIdentity;

            return await channelTypesService.CreateAsync(model);
        }

        [HttpPut("channeltype")]
        [HasPermission(PermissionsEnum.ChannelTypeCreating)]
        public async Task<IActionResult> ChannelTypeUpdateAsync([FromBody] ChannelTypeUpdateModel model)
        {
            model.UserIdentity = UserIdentity;

            return await channelTypesService.UpdateAsync(model);
        }

        [HttpDelete("channeltype/{ChannelTypeId}")]
        [HasPermission(PermissionsEnum.ChannelTypeUpdating)]
        public async Task<IActionResult> ChannelTypeDeleteAsync([FromRoute] int ChannelTypeId)
        {
            // The id comes only from the route and is packed with the caller identity into the
            // delete model the service expects.
            var model = new ChannelTypeDeleteModel
            {
                ChannelTypeId = ChannelTypeId,
                UserIdentity = UserIdentity,
            };

            return await channelTypesService.DeleteAsync(model);
        }
        #endregion

        #region POINT OF CARE ASSOCIATION
        /// <summary>
        /// All association actions take their data from the request body, including add and remove,
        /// which are POST routes rather than PUT or DELETE.
        /// </summary>
        [HttpPost("association/search")]
        [HasPermission(PermissionsEnum.Creating, PermissionsEnum.StateChanging, PermissionsEnum.Updating, PermissionsEnum.All)]
        public async Task<IActionResult> PointOfCareAssociationSearchAsync([FromBody] PointOfCareAssociationSearchModel model)
        {
            model.UserIdentity = UserIdentity;

            return await pointOfCareAssociationService.SearchAsync(model);
        }

        [HttpPost("association/add")]
        [HasPermission(PermissionsEnum.Creating)]
        public async Task<IActionResult> PointOfCareAssociationAddAsync([FromBody] PointOfCareAssociationAddModel model)
        {
            model.UserIdentity = UserIdentity;

            return await pointOfCareAssociationService.AddAsync(model);
        }

        [HttpPost("association/remove")]
        [HasPermission(PermissionsEnum.Creating)]
        public async Task<IActionResult> PointOfCareAssociationRemoveAsync([FromBody] PointOfCareAssociationRemoveModel model)
        {
            model.UserIdentity = UserIdentity;

            return await pointOfCareAssociationService.RemoveAsync(model);
        }

        /// <summary>
        /// Approval is gated by the state-changing and updating permissions, whereas add and remove
        /// require the creating permission.
        /// </summary>
        [HttpPost("association/approve")]
        [HasPermission(PermissionsEnum.StateChanging, PermissionsEnum.Updating)]
        public async Task<IActionResult> PointOfCareAssociationApproveAsync([FromBody] PointOfCareAssociationApproveModel model)
        {
            model.UserIdentity = UserIdentity;

            return await pointOfCareAssociationService.ApproveAsync(model);
        }

        #endregion
    }
}
