/*
 * Links one notification to a source user and a target user, and records whether the target has
 * read it and which channel flags apply.
 */
using Torsavex.CES.API.Core.Data.Entities.Users;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Notifications
{
    [Table("Notification_Users")]
    public class NotificationUser : EntityBase
    {
        [Key]
        [Column("PK_Notification_User_Id")]
        public int PkNotificationUserId { get; set; }
        [Column("FK_Notification_Id")]
        public int FkNotificationId { get; set; }
        /// <summary>
        /// Source and target both point at User. InverseProperty sends each one to a separate
        /// collection on User instead of leaving EF to pair them.
        /// </summary>
        [Column("FK_Source_User_Id")]
        public int FkSourceUserId { get; set; }
        [Column("FK_Target_User_Id")]
        public int FkTargetUserId { get; set; }
        /// <summary>
        /// This flag is not nullable, so a new row starts as false, meaning unread.
        /// </summary>
        [Column("Notification_Readed")]
        public bool NotificationReaded { get; set; }
        /// <summary>
        /// The channel flags are nullable, so each one has a third state, null, besides true and
        /// false.
        /// </summary>
        [Column("Notification_System")]
        public bool? NotificationSystem { get; set; }
        [Column("Notification_Email")]
        public bool? NotificationEmail { get; set; }

        [ForeignKey("FkNotificationId")]
        [InverseProperty("NotificationUsers")]
        public virtual Notification FkNotification { get; set; }
        [ForeignKey("FkSourceUserId")]
        [InverseProperty("NotificationUserFkSourceUsers")]
        public virtual User FkSourceUser { get; set; }
        [ForeignKey("FkTargetUserId")]
        [InverseProperty("NotificationUserFkTargetUsers")]
        public virtual User FkTargetUser { get; set; }
    }
}
