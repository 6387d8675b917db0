using Torsavex.CES.API.Core.Services.Notifications;
using Microsoft.AspNetCore.SignalR;

namespace Torsavex.CES.API.Core.Services.Imports
{
    /// <summary>
    /// What a background import takes from the service that started it: the provider it opens its
    /// own scope from, and the hub it pushes progress to.
    /// </summary>
    public class ContextHubParameters
    {
        public IServiceProvider serviceProvider { get; set; }
        public IHubContext<NotificationsHub> notificationsHubContext { get; set; }
    }
}
