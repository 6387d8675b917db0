namespace Torsavex.CES.API.Core.Domain.Models.Notifications
{
    /// <summary>
    /// Request to mark one notification of the user as read.
    /// </summary>
    public class NotificationMarkAsReadModel : UserRequester
    {
        public int? NotificationId { get; set; }
    }
}
