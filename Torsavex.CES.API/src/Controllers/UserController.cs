/*
 * Exposes user administration under the "users" route: search, get by id or email, create, update
 * and delete, plus language and password actions and an auxiliary lists endpoint. Every action
 * except lists builds or completes a model carrying the caller's inherited UserIdentity and
 * forwards it to IUsersService, returning that service's IActionResult unchanged. The lists action
 * merges organization and profile lists into one GenericApiResponse. The language and password
 * actions have no HasPermission attribute, so they rely on the class-level bearer check alone.
 */
using CorrelationId.Abstractions;
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Users;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Services.Interfaces.Profiles;
using Torsavex.CES.API.Core.Services.Interfaces.Users;

namespace Torsavex.CES.API.Controllers
{
    [Route("users")]
    [AuthorizeAPIBearer]
    [ApiController]
    public class UserController : ApiControllerBase
    {
        /// <summary>
        /// Receives every user operation. The organization and profile services serve only the
        /// lists action.
        /// </summary>
        private readonly IUsersService usersService;
        private readonly IOrganizationService organizationService;
        private readonly IProfilesService profilesService;

        /// <summary>
        /// The two accessors are handed to ApiControllerBase, and the three services are kept in
        /// readonly fields.
        /// </summary>
        public UserController(IHttpContextAccessor httpContextAccessor, ICorrelationContextAccessor correlationContextAccessor, IUsersService usersService,
                              IOrganizationService organizationService, IProfilesService profilesService) : base(httpContextAccessor, correlationContextAccessor)
        {
            this.usersService = usersService;
            this.organizationService = organizationService;
            this.profilesService = profilesService;
        }

        #region User

        [HttpPost("search")]
        [HasPermission(PermissionsEnum.USERVIEW, PermissionsEnum.USERMODIFY)]
        public async Task<IActionResult> UserSearchAsync([FromBody] UserSearchModel model)
        {
            // Overwrites any identity sent by the client, so the search runs for the authenticated
            // caller.
            model.UserIdentity = UserIdentity;

            return await usersService.SearchAsync(model);
        }

        /// <summary>
        /// UserId has no route constraint, so GET users/abc still matches this template; int
        /// binding then fails, and ApiController answers with 400. GET users/email/x has two
        /// segments and goes to UserGetByEmailAsync instead.
        /// </summary>
        [HttpGet("{UserId}")]
        [HasPermission(PermissionsEnum.USERVIEW, PermissionsEnum.USERMODIFY)]
        public async Task<IActionResult> UserGetAsync([FromRoute] int UserId)
        {
            // No body is read; the model is built here from the route id and the caller identity.
            return await usersService.GetAsync(new UserGetModel
            {
                UserId = UserId,
                UserIdentity = UserIdentity,
            });
        }

        /// <summary>
        /// Email is bound from a single path segment as a string, so a value containing '/' would
        /// not match this template.
        /// </summary>
        [HttpGet("email/{Email}")]
        [HasPermission(PermissionsEnum.USERVIEW, PermissionsEnum.USERMODIFY)]
        public async Task<IActionResult> UserGetByEmailAsync([FromRoute] String Email)
        {
            return await usersService.GetByEmailAsync(new UserGetByEmailModel
            {
                UserIdentity = UserIdentity,
                Email = Email,
            });
        }

        /// <summary>
        /// With no template this is POST users. The body's UserIdentity is replaced before the
        /// create is forwarded.
        /// </summary>
        [HttpPost]
        [HasPermission(PermissionsEnum.USERVIEW)]
        public async Task<IActionResult> UserCreateAsync([FromBody] UserCreateModel model)
        {
            model.UserIdentity = UserIdentity;

            return await usersService.CreateAsync(model);
        }

        [HttpPut]
        [HasPermission(PermissionsEnum.USERVIEW)]
        public async Task<IActionResult> UserUpdateAsync([FromBody] UserUpdateModel model)
        {
            // Same identity overwrite, applied before the update is forwarded.
            model.UserIdentity = UserIdentity;

            return await usersService.UpdateAsync(model);
        }

        /// <summary>
        /// The delete action lists USERMODIFY alone, while create and update list only USERVIEW.
        /// </summary>
        [HttpDelete("{UserId}")]
        [HasPermission(PermissionsEnum.USERMODIFY)]
        public async Task<IActionResult> UserDeleteAsync([FromRoute] int UserId)
        {
            return await usersService.DeleteAsync(new UserDeleteModel
            {
                UserId = UserId,
                UserIdentity = UserIdentity,
            });
        }
        #endregion

        #region Change Language

        [HttpPut("changelanguage/{LangId}")]
        public async Task<IActionResult> UserChangeLanguageAsync([FromRoute] int LangId)
        {
            // LangId comes from the path and is sent together with the caller identity; no body is
            // read.
            return await usersService.ChangeLanguageAsync(new UserChangeLanguageModel
            {
                UserIdentity = UserIdentity,
                LangId = LangId,
            });
        }

        #endregion

        #region Change Password

        [HttpPut("changepassword")]
        public async Task<IActionResult> UserChangePasswordAsync([FromBody] UserChangePasswordModel model)
        {
            // Replaces any identity sent by the client before the password change is forwarded.
            model.UserIdentity = UserIdentity;

            return await usersService.ChangePasswordAsync(model);
        }
        #endregion

        #region Generate New Password

        [HttpPut("generatepassword")]
        public async Task<IActionResult> UserGenerateNewPasswordAsync([FromBody] UserGenerateNewPasswordModel model)
        {
            // Same identity overwrite, applied before password generation is forwarded.
            model.UserIdentity = UserIdentity;

            return await usersService.GenerateNewPasswordAsync(model);
        }
        #endregion

        #region AuxLists

        [HttpPost("lists")]
        [HasPermission(PermissionsEnum.USERVIEW)]
        public async Task<IActionResult> GetAuxListsAsync([FromBody] ListModel model)
        {
            // The two lists are fetched one after the other. profilesService takes no arguments,
            // so only the organization lookup sees the request model.
            List<Filter> organizationList = await organizationService.GetListAsync(model);
            List<Filter> profilesList = await profilesService.GetListAsync();

            // The keys that clients read from Data come from the variable names organizationList
            // and profilesList.
            return new GenericApiResponse(ErrorCodes.SUCCESS)
            {
                Data = new
                {
                    organizationList,
                    profilesList,
                }
            };
        }
        #endregion
    }
}
