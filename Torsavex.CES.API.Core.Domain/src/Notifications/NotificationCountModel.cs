namespace Torsavex.CES.API.Core.Domain.Models.Notifications
{
    /// <summary>
    /// Request to count the user's notifications, filtered by action.
    /// </summary>
    public class NotificationCountModel : UserRequester
    {
        public int? NotificationActionId { get; set; }
    }
}
