using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Notifications;
using Torsavex.CES.API.Core.Services.Interfaces.Notifications;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using CorrelationId.Abstractions;

namespace Torsavex.CES.API.Controllers
{
    [Route("notifications")]
    [AuthorizeAPIBearer]
    [ApiController]
    public class NotificationsController : ApiControllerBase
    {
        private readonly INotificationService notificationService;

        public NotificationsController(IHttpContextAccessor httpContextAccessor, ICorrelationContextAccessor correlationContextAccessor,
            INotificationService notificationService) : base(httpContextAccessor, correlationContextAccessor)
        {
            this.notificationService = notificationService;
        }

        /// <summary>
        /// This action has no permission attribute, so any caller who passes the bearer check can
        /// use it; the results are scoped by the identity set below.
        /// </summary>
        [HttpPost("search")]
        public async Task<IActionResult> SearchAsync([FromBody] NotificationSearchModel model)
        {
            // The identity is taken from the authenticated request so that a user only searches
            // under their own identity.
            model.UserIdentity = UserIdentity;
            var response = await notificationService.SearchAsync(model);

            return response;
        }

        /// <summary>
        /// It marks the specified notification as read or unread.
        /// </summary>
        /// <param name="model">The model containing the notification ID and the read status.</param>
        /// <returns>Returns a GenericApiResponse indicating the result of the operation.</returns>
        /// <response code="400">Missing or invalid request parameters</response>
        /// <response code="403">Invalid user permission</response>
        /// <response code="500">Internal server error</response>
        /// <response code="200">OK if the request is successful</response>
        [HttpPost("mark")]
        public async Task<IActionResult> MarkAsReadAsync([FromBody] NotificationMarkAsReadModel model)
        {
            // The caller's identity is set on the model, so marking is carried out under the
            // authenticated user rather than a body value.
            model.UserIdentity = UserIdentity;
            var response = await notificationService.MarkAsReadAsync(model);

            return response;
        }

        /// <summary>
        /// It returns the number of unread notifications for the current user.
        /// </summary>
        /// <param name="model">The model containing the user identity.</param>
        /// <returns>Returns a GenericApiResponse indicating the number of unread notifications.</returns>
        /// <response code="400">Missing or invalid request parameters</response>
        /// <response code="403">Invalid user permission</response>
        /// <response code="500">Internal server error</response>
        /// <response code="200">OK if the request is successful</response>
        [HttpPost("count")]
        public async Task<IActionResult> CountAsync([FromBody] NotificationCountModel model)
        {
            // Any identity the body carries is overwritten here by the authenticated user's
            // identity before counting.
            model.UserIdentity = UserIdentity;
            var response = await notificationService.CountAsync(model);

            return response;
        }

        /// <summary>
        /// It's for testing purpose only
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> TestSignalR()
        {
            // The current user's identity is passed to the service, and the action replies with a
            // plain Ok rather than a service response.
            await notificationService.TestSignalR(UserIdentity);

            return this.Ok();
        }
    }
}
