/*
 * Maps the Users_Profiles join table, which assigns a profile to a user within an organization and
 * keeps its own creation stamp instead of inheriting EntityBase.
 */
using Torsavex.CES.API.Core.Data.Entities.Profiles;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Users
{
    [Table("Users_Profiles")]
    public class UsersProfile
    {
        /// <summary>
        /// Together the three keys identify a row, so the same user and profile pair may repeat
        /// only with a different OrganizationId.
        /// </summary>
        [Key]
        [Column("FK_User_Id")]
        public int FkUserId { get; set; }
        [Key]
        [Column("FK_Profile_Id")]
        public int FkProfileId { get; set; }
        [Key]
        [Column("Organization_Id")]
        public int OrganizationId { get; set; }
        public string? Observations { get; set; }
        /// <summary>
        /// No constructor sets Created here, so it stays DateTime.MinValue unless the caller
        /// assigns it.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime Created { get; set; }
        [Column("FK_Created_By")]
        public int FkCreatedBy { get; set; }

        [ForeignKey("FkProfileId")]
        [InverseProperty("UsersProfiles")]
        public virtual Profile FkProfile { get; set; } = null!;
        [ForeignKey("FkUserId")]
        [InverseProperty("UsersProfiles")]
        public virtual User FkUser { get; set; } = null!;
    }
}
