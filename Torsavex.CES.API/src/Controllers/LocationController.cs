using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Exceptions;
using Torsavex.CES.API.Core.Domain.Helper;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Locations;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Services.Interfaces.Locations;
using Torsavex.CES.API.Core.Services.Interfaces.Locations.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Serilog;
using System;
using System.Threading.Tasks;
using CorrelationId.Abstractions;
using Torsavex.CES.API.Core.Services.Interfaces.CheckLists;
using Torsavex.CES.API.Core.Domain.Models.CheckLists;

namespace Torsavex.CES.API.Controllers
{
    [Route("location")]
    [AuthorizeAPIBearer]
    [ApiController]
    public class LocationController : ApiControllerBase
    {
        private readonly ILocationService locationService;
        private readonly ILocationTypesService locationTypesService;
        private readonly IOrganizationService organizationService;
        private readonly ISettingsService settingsService;
        private readonly IDivisionsService divisionsService;
        private readonly ICheckListService checkListService;
        private readonly IRefusalTypesService refusalTypesService;

        /// <summary>
        /// Each service arrives through dependency injection, and the two accessors are handed to
        /// the base class, which supplies UserIdentity.
        /// </summary>
        public LocationController(IHttpContextAccessor httpContextAccessor, ICorrelationContextAccessor correlationContextAccessor,
            ILocationService locationService, ILocationTypesService locationTypesService, IOrganizationService organizationService, ISettingsService settingsService, IDivisionsService divisionsService, ICheckListService checkListService, IRefusalTypesService refusalTypesService) : base(httpContextAccessor, correlationContextAccessor)
        {
            this.locationService = locationService;
            this.locationTypesService = locationTypesService;
            this.organizationService = organizationService;
            this.settingsService = settingsService;
            this.divisionsService = divisionsService;
            this.checkListService = checkListService;
            this.refusalTypesService = refusalTypesService;
        }

        /// <summary>
        /// Searches entities from the Locations tables using the LocationTypeId, OrganizationId or HaveDependentEntityName
        /// Check if the id's sent have a value
        /// </summary>
        /// <response code="400">Missing or invalid request parameters</response>
        /// <response code="403">Invalid user permission</response>
        /// <response code="500">Internal server error, check the error code for more info</response>
        /// <response code="200">OK if the request is successful, check API Response Model</response>
        [HttpPost("search")]
        [HasPermission(PermissionsEnum.ReadWrite, PermissionsEnum.ReadOnly, PermissionsEnum.ReadWriteAssigned, PermissionsEnum.FullAdmin)]
        public async Task<IActionResult> LocationSearchAsync([FromBody] LocationSearchModel model)
        {
            // The identity is always taken from the authenticated request and overwrites any value
            // sent in the body, so a caller cannot search as another user.
            model.UserIdentity = UserIdentity;
            var response = await locationService.SearchAsync(model);

            return response;
        }

        /// <summary>
        /// Retrieves a Location entity with the corresponding ID from the Locations table and its previous version if the LocationVersion is greater than 0
        /// </summary>
        /// <response code="400">Missing or invalid request parameters</response>
        /// <response code="403">Invalid user permission</response>
        /// <response code="500">Internal server error, check the error code for more info</response>
        /// <response code="200">OK if the request is successful, check API Response Model</response>
        [HttpGet("{LocationId}/{LocationVersion}")]
        [HasPermission(PermissionsEnum.FullAdmin, PermissionsEnum.ReadWrite, PermissionsEnum.ReadOnly, PermissionsEnum.ReadWriteAssigned)]
        public async Task<IActionResult> LocationGetAsync([FromRoute] int LocationId, [FromRoute] int LocationVersion)
        {
            // The route values are copied into a model together with the caller's identity, so the
            // service sees the same identity on both reads below.
            var model = new LocationGetModel
            {
                LocationId = LocationId,
                LocationVersion = LocationVersion,
                UserIdentity = UserIdentity,
            };
            var newLocation = await locationService.GetAsync(model);

            // A failed first read is returned as it is, before any previous version is requested,
            // so no change log is attached to an error response.
            if (newLocation.Code != ErrorCodes.Success)
                return newLocation;

            // Decrementing the version on the same model makes the second read fetch the previous
            // version. For version 3 the second read asks for version 2; for version 0 it asks for
            // version -1, and that result is only used as the old side of the comparison.
            model.LocationVersion--;

            // The result code of this second read is not checked, so a failed or missing previous
            // version still reaches the comparison as a null or non-matching Data object.
            var oldWasteLocation = await locationService.GetAsync(model);
            (newLocation.Data as LocationGetResultModel).ChangeLog = ObjectHelper.GetDifferentProperties(oldWasteLocation.Data as LocationGetResultModel, newLocation.Data as LocationGetResultModel);

            // The returned response is the first read, now carrying the change log between the
            // requested version and the one before it.
            return newLocation;
        }

        /// <summary>
        /// Creates a new entity in the Location table.
        /// This will validate if the entity already exists in the database
        /// </summary>
        /// <response code="400">Missing or invalid request parameters</response>
        /// <response code="403">Invalid user permission</response>
        /// <response code="500">Internal server error, check the error code for more info</response>
        /// <response code="200">OK if the request is successful, check API Response Model</response>
        [HttpPost]
        [HasPermission(PermissionsEnum.ReadWrite)]
        public async Task<IActionResult> LocationCreateAsync([FromBody] LocationCreateModel model)
        {
            // The identity always comes from the request, not the body; create is limited to
            // ReadWrite by the attribute above.
            model.UserIdentity = UserIdentity;
            var response = await locationService.CreateAsync(model);

            return response;
        }

        /// <summary>
        /// Updates an existing entity in the Location table with the corresponding ID.
        /// When updating a location, a new inactive version will be created and the values saved
        /// will be in the new version of the entity.
        /// </summary>
        /// <response code="400">Missing or invalid request parameters</response>
        /// <response code="403">Invalid user permission</response>
        /// <response code="500">Internal server error, check the error code for more info</response>
        /// <response code="200">OK if the request is successful, check API Response Model</response>
        [HttpPut]
        [HasPermission(PermissionsEnum.ReadWrite, PermissionsEnum.ReadWriteAssigned)]
        public async Task<IActionResult> LocationUpdateAsync([FromBody] LocationUpdateModel model)
        {
            // The caller's identity is set before the update, so the new inactive version is
            // recorded against the authenticated user.
            model.UserIdentity = UserIdentity;
            var response = await locationService.UpdateAsync(model);

            return response;
        }

        /// <summary>
        /// Changes the state of the entity in the Location table.
        /// Updates RecordStatusId.
        /// </summary>
        /// <response code="400">Missing or invalid request parameters</response>
        /// <response code="403">Invalid user permission</response>
        /// <response code="500">Internal server error, check the error code for more info</response>
        /// <response code="200">OK if the request is successful, check API Response Model</response>
        [HttpPut("changestate")]
        [HasPermission(PermissionsEnum.ReadWrite, PermissionsEnum.ReadWriteAssigned)]
        public async Task<IActionResult> LocationChangeStateAsync([FromBody] LocationChangeStateModel model)
        {
            model.UserIdentity = UserIdentity;

            // The second argument is passed as false on every call from this endpoint.
            var response = await locationService.ChangeStateAsync(model, false);

            return response;
        }

        /// <summary>
        /// Deletes an entity from the Location table.
        /// </summary>
        /// <response code="400">Missing or invalid request parameters</response>
        /// <response code="403">Invalid user permission</response>
        /// <response code="500">Internal server error, check the error code for more info</response>
        /// <response code="200">Deleted if the request is successful, check API Response Model</response>
        [HttpDelete("{LocationId}/{LocationVersion}")]
        [HasPermission(PermissionsEnum.ReadWrite)]
        public async Task<IActionResult> LocationDeleteAsync([FromRoute] int LocationId, [FromRoute] int LocationVersion)
        {
            // Delete targets one specific version named in the route, not every version of the
            // location.
            var model = new LocationDeleteModel() { LocationId = LocationId, LocationVersion = LocationVersion, UserIdentity = UserIdentity };
            var response = await locationService.DeleteAsync(model);

            return response;
        }

        /// <summary>
        /// It gets all history records for a defined organization for the parameters sent.
        /// For each OrgIdentificator it returns all versions from the latest to the oldest
        /// </summary>
        /// <response code="400">Bad request, missing or invalid user parameters</response>
        /// <response code="403">Missing or invalid user credentials</response>
        /// <response code="500">Internal server error</response>
        /// <response code="200">OK if the request is successful, check API Response Model</response>
        [HttpPost("history")]
        [HasPermission(PermissionsEnum.ReadWrite, PermissionsEnum.ReadOnly, PermissionsEnum.ReadWriteAssigned)]
        public async Task<IActionResult> GetHistoryAsync([FromBody] LocationGetHistoryModel model)

        {
            // The identity from the request replaces any identity sent in the body before the
            // history is read.
            model.UserIdentity = UserIdentity;

            var response = await locationService.GetHistoryAsync(model);

            return response;
        }

        /// <summary>
        /// Clone existing entity in the Locations with the corresponding ID.
        /// When cloning a location, a new inactive version will be created and the values saved
        /// will be in the new version of the entity.
        /// </summary>
        /// <response code="400">Missing or invalid request parameters</response>
        /// <response code="403">Invalid user permission</response>
        /// <response code="500">Internal server error, check the error code for more info</response>
        /// <response code="200">OK if the request is successful, check API Response Model</response>
        [HttpPost("clone")]
        [HasPermission(PermissionsEnum.ReadWrite)]
        public async Task<IActionResult> CloneAsyn([FromBody] LocationCloneModel model)
        {
            // The identity always comes from the authenticated request, overwriting any value in
            // the body.
            model.UserIdentity = UserIdentity;
            var response = await locationService.CloneAsync(model);

            return response;
        }

        /// <summary>
        /// Get the values saved in the Л_Location_types and Л_Organizations tables
        /// </summary>
        /// <response code="400">Missing or invalid request parameters</response>        
        /// <response code="403">Invalid user permission</response>
        /// <response code="500">Internal server error, check the error code for more info</response>
        /// <response code="200">OK if the request is successful, check API Response Model</response>
        [HttpPost("lists")]
        [HasPermission(PermissionsEnum.FullAdmin, PermissionsEnum.ReadWrite, PermissionsEnum.ReadOnly, PermissionsEnum.ReadWriteAssigned)]
        public async Task<IActionResult> GetAuxListsAsync([FromBody] ListModel model)
        {
            // ForLocation is set on the caller's model before it is shared, so every list service
            // below receives the flag whatever the request sent.
            model.ForLocation = true;

            var locationTypeList = await locationTypesService.GetListAsync(model);
            var organizationList = await organizationService.GetListAsync(model);
            var stateTypeList = await settingsService.GetRecordStatesListAsync(model);
            // The division tree is read without the request model, so it does not depend on the
            // filters sent by the caller.
            var divisionList = await divisionsService.GetDivisionHierarchicalTreeAsync();
            var refusalTypeList = await refusalTypesService.GetListAsync(model);

            // The lists are wrapped in one success response, and the result of each individual
            // call is placed in Data as it came back from its service.
            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = new
                {
                    locationTypeList,
                    organizationList,
                    stateTypeList,
                    divisionList,
                    refusalTypeList
                }
            };
        }

        /// <summary>
        /// Get the checklist for article 41 and 7
        /// </summary>        
        /// <response code="403">Invalid user permission</response>
        /// <response code="500">Internal server error, check the error code for more info</response>
        /// <response code="200">OK if the request is successful, check API Response Model</response>
        [HttpGet("checklist")]
        [HasPermission(PermissionsEnum.ReadWrite, PermissionsEnum.ReadWriteAssigned)]
        public async Task<IActionResult> GetCheckListAsync()
        {
            // The object type 6 is fixed here, so this endpoint only ever returns the checklist
            // for that type and takes no input from the caller.
            var model = new CheckListGetModel { UserIdentity = UserIdentity, ObjectTypeId = 6 };
            var response = await checkListService.GetCheckListAsync(model);

            return response;
        }
    }
}
