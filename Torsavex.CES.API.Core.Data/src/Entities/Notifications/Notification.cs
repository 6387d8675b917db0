/*
 * Maps a notification message with a title of up to 64 characters and a body of up to 1024
 * characters. Its per-recipient delivery rows are held in NotificationUsers.
 */
using System.Collections.Generic;
using Torsavex.CES.API.Core.Data.Entities.Users;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Notifications
{
    [Table("Notifications")]
    public class Notification : EntityBase
    {
        /// <summary>
        /// The recipient set starts empty, so delivery rows can be attached before the first save.
        /// </summary>
        public Notification()
        {
            NotificationUsers = new HashSet<NotificationUser>();
        }

        [Key]
        [Column("PK_Notification_Id")]
        public int PkNotificationId { get; set; }
        [Column("Message_Title")]
        [StringLength(64)]
        public string MessageTitle { get; set; }
        [Column("Message_Body")]
        [StringLength(1024)]
        public string MessageBody { get; set; }

        [InverseProperty("FkNotification")]
        public virtual ICollection<NotificationUser> NotificationUsers { get; set; }
    }
}
