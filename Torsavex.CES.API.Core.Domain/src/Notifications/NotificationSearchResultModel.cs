namespace Torsavex.CES.API.Core.Domain.Models.Notifications
{
    /// <summary>
    /// One notification of the user, with its sender and recipient and whether it was read.
    /// </summary>
    public class NotificationSearchResultModel
    {
        public int NotificationId { get; set; }
        public DateTime CreatedDate { get; set; }
        public string MessageTitle { get; set; }
        public string MessageBody { get; set; }
        public bool Readed { get; set; }
        public int FromId { get; set; }
        public string FromUsername { get; set; }
        public int ToId { get; set; }
        public string ToUsername { get; set; }
    }
}
