/*
 * Maps the Profiles table. Permissions attach through ProfilesPermission rows and users through
 * UsersProfile rows, and both keys are set in Context.OnModelCreating.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Users;

namespace Torsavex.CES.API.Core.Data.Entities.Profiles;

/// <summary>
/// A named set of permissions, given to users per organization through UsersProfile.
/// </summary>
[Table("Profiles")]
public class Profile : EntityBase
{
    [Key]
    [Column("PK_Profile_Id")]
    public int PkProfileId { get; set; }

    /// <summary>
    /// A non-nullable string. With nullable reference types in use, EF Core maps it as a required
    /// column.
    /// </summary>
    [StringLength(128)]
    public string Name { get; set; }

    [InverseProperty("FkProfile")]
    public virtual ICollection<ProfilesPermission> ProfilesPermissions { get; set; } = new HashSet<ProfilesPermission>();

    /// <summary>
    /// UsersProfile rows are keyed per organization as well, so the same user can appear here
    /// several times.
    /// </summary>
    [InverseProperty("FkProfile")]
    public virtual ICollection<UsersProfile> UsersProfiles { get; set; } = new HashSet<UsersProfile>();
}
