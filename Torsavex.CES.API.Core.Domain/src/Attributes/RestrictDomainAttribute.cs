/*
 * Authorization filter that accepts a request only when its Referer header parses as an absolute
 * URI whose host is in AllowedHosts. Host names are compared ignoring case, and an empty list
 * allows every request.
 */
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using static Torsavex.CES.API.Core.Domain.Enums.ErrorCodes;

namespace Torsavex.CES.API.Core.Domain.Attributes
{
    public class RestrictDomainAttribute : Attribute, IAuthorizationFilter
    {
        public RestrictDomainAttribute(params string[] allowedHosts)
        {
            AllowedHosts = allowedHosts;
        }

        public IEnumerable<string> AllowedHosts { get; }

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            if (!AllowedHosts.Any())
            {
                return;
            }

            var referer = context.HttpContext.Request.Headers["Referer"].ToString();

            // A missing or relative Referer fails to parse and is rejected, and scheme, port and
            // path are never compared. A rejection returns HostNotPermitted with status 401.
            if (!Uri.TryCreate(referer, UriKind.Absolute, out var host) || !AllowedHosts.Contains(host.Host, StringComparer.OrdinalIgnoreCase))
            {
                context.Result = new ObjectResult(new GenericApiResponse(HostNotPermitted)) { StatusCode = StatusCodes.Status401Unauthorized };
            }
        }
    }
}
