/*
 * Shared base for the API controllers. It keeps the HTTP context and correlation accessors, and it
 * tags the log context with the request path for the controller's lifetime. It also exposes the
 * caller's user or system identity, built from the request's claims. Derived controllers copy
 * UserIdentity onto request models before they call their services.
 */
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Models;
using CorrelationId.Abstractions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Serilog.Context;

namespace Torsavex.CES.API.Controllers
{
    public class ApiControllerBase : ControllerBase, IDisposable
    {
        UserIdentity userIdentity;
        SystemIdentity systemIdentity;
        /// <summary>
        /// Holds the handle that Serilog's LogContext.PushProperty returns. Disposing it removes
        /// RequestPath from the log context again.
        /// </summary>
        IDisposable requestPathProperty;

        private readonly IHttpContextAccessor httpContextAccessor;
        private readonly ICorrelationContextAccessor correlationContextAccessor;

        public ApiControllerBase(IHttpContextAccessor httpContextAccessor,
                                 ICorrelationContextAccessor correlationContextAccessor)
        {
            this.httpContextAccessor = httpContextAccessor;
            this.correlationContextAccessor = correlationContextAccessor;
            // This runs during construction, so HttpContext must already exist. Log events written
            // later in this request's flow carry RequestPath until Dispose runs.
            ConfigureSerilogProperties();
        }

        void ConfigureSerilogProperties()
        {
            requestPathProperty = LogContext.PushProperty("RequestPath", httpContextAccessor.HttpContext.Request.Path, false);
        }

        /// <summary>
        /// ASP.NET Core disposes controllers that implement IDisposable at the end of the request.
        /// That pops the property pushed in the constructor.
        /// </summary>
        public void Dispose() => requestPathProperty?.Dispose();

        /// <summary>
        /// Guid.Parse throws FormatException when the correlation id string is not in GUID form.
        /// </summary>
        public Guid CorrelationId => Guid.Parse(correlationContextAccessor.CorrelationContext.CorrelationId);

        protected UserIdentity UserIdentity
        {
            get
            {
                // The identity is built from the claims once per controller instance and then
                // reused on later reads.
                if (userIdentity == null)
                {
                    userIdentity = User.Claims.UserIdentity();
                }
                // The IP address is reassigned on every read, including after caching. It is null
                // when the connection reports no remote address.
                userIdentity.RemoteIpAddress = GetIpAddress();
                return userIdentity;
            }

        }

        protected SystemIdentity SystemIdentity
        {
            get
            {
                if (systemIdentity == null)
                {
                    systemIdentity = User.Claims.SystemIdentity();
                }
                systemIdentity.RemoteIpAddress = GetIpAddress();
                return systemIdentity;
            }
        }

        internal string GetIpAddress() => httpContextAccessor.HttpContext.Connection.RemoteIpAddress?.ToString();
    }
}
