/*
 * Marks endpoints that need an authenticated request and sets the authentication scheme to the one
 * named Bearer.
 */
using Microsoft.AspNetCore.Authorization;

namespace Torsavex.CES.API.Core.Domain.Attributes
{
    public class AuthorizeAPIBearerAttribute : AuthorizeAttribute
    {
        #region Constructors

        public AuthorizeAPIBearerAttribute()
        {
            AuthenticationSchemes = "Bearer";
        }

        #endregion
    }
}
