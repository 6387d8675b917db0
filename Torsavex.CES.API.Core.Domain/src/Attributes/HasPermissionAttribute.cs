/*
 * Method-level authorization filter that lets a request through when the signed-in user's cached
 * profiles grant at least one listed permission. It reads the identity from the claims and looks
 * up the session in CacheManager.UserSessions, keyed by id followed by username. It then
 * deserializes the profiles and intersects their permissions with the required ids. Without a
 * session the result is LogoutLogin, and without a match it is AccessDenied. An empty permission
 * list imposes no check.
 */
using System.Text.Json;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using static Torsavex.CES.API.Core.Domain.Enums.ErrorCodes;

namespace Torsavex.CES.API.Core.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class HasPermissionAttribute : Attribute, IAuthorizationFilter
    {
        private readonly IEnumerable<int> permissionIds;

        public HasPermissionAttribute(params PermissionsEnum[] permissions)
        {
            // ToList copies the arguments, while the int projection stays lazy and is re-run on
            // each Any or Contains call.
            permissionIds = permissions.ToList().Select(e => (int)e);
        }

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            if (permissionIds != null && permissionIds.Any())
            {
                var user = context.HttpContext.User.Claims.UserIdentity();

                // The Guest user passes without a session lookup only when a permission whose int
                // value is -1 is listed.
                if (user.Username.Equals(UserSystemEnum.Guest.GetEnumDescription()) && permissionIds.Contains(-1))
                    return;

                // checking if user has a session on cache          
                var content = CacheManager.UserSessions.GetAsync($"{user.Id}{user.Username}").Result;

                // .Result blocks the request thread until the cache read completes, and an empty
                // or missing entry is treated as no session.
                if (!string.IsNullOrEmpty(content))
                {
                    var userProfiles = JsonSerializer.Deserialize<IEnumerable<ProfileModel>>(content);

                    // Permissions from all profiles are pooled, so one overlap suffices: profiles
                    // granting {3,5} pass a requirement of {5,9}.
                    if (userProfiles != null &&
                        userProfiles.SelectMany(p => p.Permissions).Intersect(permissionIds).Any())
                        return;

                    // Both denials use HTTP 200, so callers must read the code inside
                    // GenericApiResponse, not the status.
                    var resultForbidden = new ObjectResult(new GenericApiResponse(AccessDenied))
                    {
                        StatusCode = StatusCodes.Status200OK
                    };
                    
                    context.Result = resultForbidden;
                }
                else
                {
                    var result = new ObjectResult(new GenericApiResponse(LogoutLogin))
                    {
                        StatusCode = StatusCodes.Status200OK
                    };

                    context.Result = result;
                }
            }
        }
    }
}
