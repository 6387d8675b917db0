using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Helpers;
using Microsoft.AspNetCore.SignalR;

namespace Torsavex.CES.API.Core.Services.Notifications
{
    /// <summary>
    /// The hub requires the bearer authorization, so the user and claims are expected to be present
    /// on connect.
    /// </summary>
    [AuthorizeAPIBearer]
    public class NotificationsHub : Hub
    {
        // Overriding the onconnected event for getting the connection Id and storing that Id in the session cache
        public override Task OnConnectedAsync()
        {
            var username = Context.User.Claims.FirstOrDefault(c => c.Type == "username").Value;
            // The cache key joins the user identifier and the username claim, so a later
            // connection of the same user replaces the stored connection id.
            var x = CacheManager.SignalRSessions.SetAsync(Context.UserIdentifier + username, Context.ConnectionId);
            return base.OnConnectedAsync();
        }

        // Overriden onDisconnected event for removing the user connection Details from the session cache
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            var username = Context.User.Claims.FirstOrDefault(c => c.Type == "username").Value;
            // The key is rebuilt from the same two values so it matches the entry written on
            // connect. It is removed only while it still holds this connection, so a later
            // connection of the same user keeps its entry.
            if (await CacheManager.SignalRSessions.GetAsync(Context.UserIdentifier + username) == Context.ConnectionId)
                await CacheManager.SignalRSessions.DeleteAsync(Context.UserIdentifier + username);
            await base.OnDisconnectedAsync(exception);
        }
    }
}
