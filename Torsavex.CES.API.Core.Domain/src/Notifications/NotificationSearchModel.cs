namespace Torsavex.CES.API.Core.Domain.Models.Notifications
{
    /// <summary>
    /// Search of the user's notifications: type 1 sent, 2 received; the action filters read or unread.
    /// </summary>
    public class NotificationSearchModel : BaseSearch
    {
        public int? NotificationTypeId { get; set; }
        public int? NotificationActionId { get; set; }
    }
}
