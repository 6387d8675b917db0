/*
 * Exposes the profiles HTTP endpoints for search, read, create, update and delete, plus a lookup
 * list. Each profile action builds or receives a request model, stamps it with the caller's
 * UserIdentity inherited from ApiControllerBase, and passes it to the profiles service. The
 * service's GenericApiResponse goes back unchanged as the action result. The lookup action instead
 * reads a list from the settings service and wraps it in an OK response itself.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Profiles;
using Torsavex.CES.API.Core.Services.Interfaces.Profiles;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Torsavex.CES.API.Controllers
{
    /// <summary>
    /// Bearer authorization on the class covers every action; each action's HasPermission then
    /// narrows access. Reads list ProfileAdmin and PublicProfileViewer, while writes and lists list
    /// only ProfileAdmin.
    /// </summary>
    [ApiController]
    [Route("profiles")]
    [AuthorizeAPIBearer()]
    public class ProfileController : ApiControllerBase
    {
        private readonly IProfilesService profilesService;
        private readonly ISettingsService settingsService;

        /// <summary>
        /// The two accessors go to the base class, which is where the UserIdentity used by every
        /// action comes from.
        /// </summary>
        public ProfileController(IHttpContextAccessor httpContextAccessor, ICorrelationContextAccessor correlationContextAccessor,
            IProfilesService profilesService, ISettingsService settingsService) :
            base(httpContextAccessor, correlationContextAccessor)
        {
            this.profilesService = profilesService;
            this.settingsService = settingsService;
        }

        /// <summary>
        /// Profile listing with pagination, sorting, summary calculations
        /// </summary>
        [HttpPost("search")]
        [HasPermission(new PermissionsEnum[] { PermissionsEnum.ProfileAdmin, PermissionsEnum.PublicProfileViewer })]
        public async Task<IActionResult> ProfileSearchAsync([FromBody] ProfileSearchModel model)
        {
            // This overwrites any UserIdentity sent in the body, so the service sees the base
            // controller's value rather than one chosen by the client.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await profilesService.SearchAsync(model);

            // GenericApiResponse is returned as the IActionResult itself, so whatever the service
            // built is exactly what the client receives.
            return response;
        }

        /// <summary>
        /// Get profile details along with its phones
        /// </summary>
        [HttpGet("{ProfileId}")]
        [HasPermission(new PermissionsEnum[] { PermissionsEnum.ProfileAdmin, PermissionsEnum.PublicProfileViewer })]
        public async Task<IActionResult> ProfileGetAsync([FromRoute] int ProfileId)
        {
            // The route value is bound as an int. A non-numeric segment fails binding and
            // ApiController answers 400 before this runs. Zero or negative ids still reach the
            // service.
            ProfileGetModel model = new()
            {
                ProfileId = ProfileId,
                UserIdentity = UserIdentity
            };
            GenericApiResponse response = await profilesService.GetAsync(model);

            return response;
        }

        /// <summary>
        /// Create profile along with its phones
        /// </summary>
        [HttpPost]
        [HasPermission(new PermissionsEnum[] { PermissionsEnum.ProfileAdmin })]
        public async Task<IActionResult> ProfileCreateAsync([FromBody] ProfileCreateModel model)
        {
            // Create follows the search pattern: the body model gets the caller's identity before
            // the service call.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await profilesService.CreateAsync(model);

            return response;
        }

        /// <summary>
        /// Update profile with its phones
        /// </summary>
        [HttpPut]
        [HasPermission(new PermissionsEnum[] { PermissionsEnum.ProfileAdmin })]
        public async Task<IActionResult> ProfileUpdateAsync([FromBody] ProfileUpdateModel model)
        {
            // Update identifies the profile from the body model, not the route, so the id travels
            // inside ProfileUpdateModel.
            model.UserIdentity = UserIdentity;
            GenericApiResponse response = await profilesService.UpdateAsync(model);

            return response;
        }

        /// <summary>
        /// Delete profile along with its phones
        /// </summary>
        [HttpDelete("{ProfileId}")]
        [HasPermission(new PermissionsEnum[] { PermissionsEnum.ProfileAdmin })]
        public async Task<IActionResult> ProfileDeleteAsync([FromRoute] int ProfileId)
        {
            // Delete mirrors Get: the id comes from the route and the model is built here, so no
            // request body is read.
            ProfileDeleteModel model = new()
            {
                ProfileId = ProfileId,
                UserIdentity = UserIdentity
            };
            GenericApiResponse response = await profilesService.DeleteAsync(model);

            return response;
        }

        /// <summary>
        /// Gets auxiliary lists of the profiles
        /// </summary>
        [HttpPost("lists")]
        [HasPermission(new PermissionsEnum[] { PermissionsEnum.ProfileAdmin })]
        public async Task<IActionResult> GetAuxListsAsync([FromBody] ListModel model)
        {
            // The list comes from the settings service's permissions list but is exposed as
            // profileTypes. Unlike the other actions, no UserIdentity is set on the ListModel.
            List<Filter> profileTypes = await settingsService.GetPermissionsListAsync(model);

            // The response is always OK, even for an empty list; the list sits under the anonymous
            // object's profileTypes property.
            return new GenericApiResponse(ErrorCodes.OK)
            {
                Data = new
                {
                    profileTypes
                }
            };
        }
    }
}
