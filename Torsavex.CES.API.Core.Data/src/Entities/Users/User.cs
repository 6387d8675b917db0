/*
 * Maps the Users table: the login account with credentials, notification preferences and sign-in
 * state. It also holds the inverse side of the created-by, updated-by, approved-by, refusal and
 * notification links that other entities hold to a user. Each of those entity types points to User
 * through several foreign keys, so every collection carries InverseProperty naming the navigation
 * it pairs with, and EF Core builds one relationship per key instead of guessing. The constructor
 * fills every collection so callers can add to them without null checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

using Torsavex.CES.API.Core.Data.Entities.Profiles;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Notifications;
using Torsavex.CES.API.Core.Data.Entities.Documents;

namespace Torsavex.CES.API.Core.Data.Entities.Users
{
    /// <summary>
    /// Both unique indexes make the database reject a second user with the same Username or the
    /// same Email; the Name argument fixes the index name used in the schema.
    /// </summary>
    [Table("Users")]
    [Index(nameof(Username), Name = "UQ__Users__536C85E4AD32DE8F", IsUnique = true)]
    [Index(nameof(Email), Name = "UQ__Users__A9D10534D5176261", IsUnique = true)]
    public class User : EntityBase
    {
        /// <summary>
        /// Each navigation set starts empty, so code can add related entities to a new User, or
        /// enumerate the sets, without a null check.
        /// </summary>
        public User()
        {
            DocumentRefusals = new HashSet<DocumentRefusal>();
            DocumentFkApprovedByNavigations = new HashSet<Document>();
            DocumentFkCreatedByNavigations = new HashSet<Document>();
            DocumentFkUpdatedByNavigations = new HashSet<Document>();
            LocationRefusals = new HashSet<LocationRefusal>();
            LocationFkApprovedByNavigations = new HashSet<Location>();
            LocationFkCreatedByNavigations = new HashSet<Location>();
            LocationFkUpdatedByNavigations = new HashSet<Location>();
            NotificationUserFkSourceUsers = new HashSet<NotificationUser>();
            NotificationUserFkTargetUsers = new HashSet<NotificationUser>();
            OrganizationRefusals = new HashSet<OrganizationRefusal>();
            OrganizationFkApprovedByNavigations = new HashSet<Organization>();
            OrganizationFkCreatedByNavigations = new HashSet<Organization>();
            OrganizationFkUpdatedByNavigations = new HashSet<Organization>();
            PointOfCareRefusals = new HashSet<PointOfCareRefusal>();
            PointsOfCareFkApprovedByNavigations = new HashSet<PointsOfCare.PointsOfCare>();
            PointsOfCareFkCreatedByNavigations = new HashSet<PointsOfCare.PointsOfCare>();
            PointsOfCareFkUpdatedByNavigations = new HashSet<PointsOfCare.PointsOfCare>();
            ServiceRefusals = new HashSet<ServiceRefusal>();
            ServiceFkApprovedByNavigations = new HashSet<Service>();
            ServiceFkCreatedByNavigations = new HashSet<Service>();
            ServiceFkUpdatedByNavigations = new HashSet<Service>();
            ServicesPointsOfCareFkCreatedByNavigations = new HashSet<ServicesPointsOfCare>();
            ServicesPointsOfCareFkUpdatedByNavigations = new HashSet<ServicesPointsOfCare>();
            UsersProfiles = new HashSet<UsersProfile>();
        }

        /// <summary>
        /// Key and Column map the primary key to PK_User_Id; the approved, created, updated and
        /// refusal navigations on other entities pair with this user through the collections below.
        /// </summary>
        [Key]
        [Column("PK_User_Id")]
        public int PkUserId { get; set; }
        /// <summary>
        /// The null! initialisers silence nullable warnings for required strings, which still start
        /// null until set; StringLength limits each of them to 128 characters.
        /// </summary>
        [StringLength(128)]
        public string Username { get; set; } = null!;
        [StringLength(128)]
        public string Email { get; set; } = null!;
        [StringLength(128)]
        public string Name { get; set; } = null!;
        [Column("Display_Name")]
        [StringLength(128)]
        public string DisplayName { get; set; } = null!;
        /// <summary>
        /// Password gets a longer limit, 255 characters, than the other text fields at 128.
        /// </summary>
        [StringLength(255)]
        public string Password { get; set; } = null!;
        [Column("Is_GRA_User")]
        public bool IsGraUser { get; set; }
        /// <summary>
        /// WrongTries and Blocked are plain stored values; this class neither increments the count
        /// nor sets Blocked.
        /// </summary>
        [Column("Wrong_Tries")]
        public int WrongTries { get; set; }
        public bool Blocked { get; set; }
        /// <summary>
        /// Nullable and capped at two characters, so a longer language code fails validation; null
        /// leaves the language unset.
        /// </summary>
        [StringLength(2)]
        public string? Language { get; set; }
        /// <summary>
        /// Two independent flags: a user may have system and email notifications both on, both off,
        /// or either one alone.
        /// </summary>
        [Column("Notification_System")]
        public bool NotificationSystem { get; set; }
        [Column("Notification_Email")]
        public bool NotificationEmail { get; set; }
        /// <summary>
        /// Null until a login time is recorded; stored as datetime.
        /// </summary>
        [Column("Last_Login", TypeName = "datetime")]
        public DateTime? LastLogin { get; set; }

        /// <summary>
        /// The groups of four for documents, locations, organizations, points of care and services
        /// all follow one pattern: refusals made by the user, then records the user approved,
        /// created and updated.
        /// </summary>
        [InverseProperty("FkRefusalByNavigation")]
        public virtual ICollection<DocumentRefusal> DocumentRefusals { get; set; }
        [InverseProperty("FkApprovedByNavigation")]
        public virtual ICollection<Document> DocumentFkApprovedByNavigations { get; set; }
        [InverseProperty("FkCreatedByNavigation")]
        public virtual ICollection<Document> DocumentFkCreatedByNavigations { get; set; }
        [InverseProperty("FkUpdatedByNavigation")]
        public virtual ICollection<Document> DocumentFkUpdatedByNavigations { get; set; }
        [InverseProperty("FkRefusalByNavigation")]
        public virtual ICollection<LocationRefusal> LocationRefusals { get; set; }
        [InverseProperty("FkApprovedByNavigation")]
        public virtual ICollection<Location> LocationFkApprovedByNavigations { get; set; }
        [InverseProperty("FkCreatedByNavigation")]
        public virtual ICollection<Location> LocationFkCreatedByNavigations { get; set; }
        [InverseProperty("FkUpdatedByNavigation")]
        public virtual ICollection<Location> LocationFkUpdatedByNavigations { get; set; }
        /// <summary>
        /// A NotificationUser references two users, so these two collections split it into
        /// notifications sent from this user and those aimed at it.
        /// </summary>
        [InverseProperty("FkSourceUser")]
        public virtual ICollection<NotificationUser> NotificationUserFkSourceUsers { get; set; }
        [InverseProperty("FkTargetUser")]
        public virtual ICollection<NotificationUser> NotificationUserFkTargetUsers { get; set; }
        [InverseProperty("FkRefusalByNavigation")]
        public virtual ICollection<OrganizationRefusal> OrganizationRefusals { get; set; }
        [InverseProperty("FkApprovedByNavigation")]
        public virtual ICollection<Organization> OrganizationFkApprovedByNavigations { get; set; }
        [InverseProperty("FkCreatedByNavigation")]
        public virtual ICollection<Organization> OrganizationFkCreatedByNavigations { get; set; }
        [InverseProperty("FkUpdatedByNavigation")]
        public virtual ICollection<Organization> OrganizationFkUpdatedByNavigations { get; set; }
        [InverseProperty("FkRefusalByNavigation")]
        public virtual ICollection<PointOfCareRefusal> PointOfCareRefusals { get; set; }
        [InverseProperty("FkApprovedByNavigation")]
        public virtual ICollection<PointsOfCare.PointsOfCare> PointsOfCareFkApprovedByNavigations { get; set; }
        [InverseProperty("FkCreatedByNavigation")]
        public virtual ICollection<PointsOfCare.PointsOfCare> PointsOfCareFkCreatedByNavigations { get; set; }
        [InverseProperty("FkUpdatedByNavigation")]
        public virtual ICollection<PointsOfCare.PointsOfCare> PointsOfCareFkUpdatedByNavigations { get; set; }
        [InverseProperty("FkRefusalByNavigation")]
        public virtual ICollection<ServiceRefusal> ServiceRefusals { get; set; }
        [InverseProperty("FkApprovedByNavigation")]
        public virtual ICollection<Service> ServiceFkApprovedByNavigations { get; set; }
        [InverseProperty("FkCreatedByNavigation")]
        public virtual ICollection<Service> ServiceFkCreatedByNavigations { get; set; }
        [InverseProperty("FkUpdatedByNavigation")]
        public virtual ICollection<Service> ServiceFkUpdatedByNavigations { get; set; }
        /// <summary>
        /// ServicesPointsOfCare links only created-by and updated-by to users, so there is no
        /// approved or refusal collection for it.
        /// </summary>
        [InverseProperty("FkCreatedByNavigation")]
        public virtual ICollection<ServicesPointsOfCare> ServicesPointsOfCareFkCreatedByNavigations { get; set; }
        [InverseProperty("FkUpdatedByNavigation")]
        public virtual ICollection<ServicesPointsOfCare> ServicesPointsOfCareFkUpdatedByNavigations { get; set; }
        /// <summary>
        /// Profile assignments for this user. Each UsersProfile row also carries an organization
        /// id, so the same profile may appear once per organization.
        /// </summary>
        [InverseProperty("FkUser")]
        public virtual ICollection<UsersProfile> UsersProfiles { get; set; }
    }
}
