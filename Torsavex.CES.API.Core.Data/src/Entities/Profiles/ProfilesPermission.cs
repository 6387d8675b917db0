/*
 * Maps the Profiles_Permissions join table. Its key pair is set in Context.OnModelCreating, so a
 * profile lists each permission only once.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Permissions;

namespace Torsavex.CES.API.Core.Data.Entities.Profiles;

/// <summary>
/// Joins a profile to a permission; the key is the pair.
/// </summary>
[Table("Profiles_Permissions")]
public class ProfilesPermission
{
    [Key]
    [Column("FK_Profile_Id")]
    public int FkProfileId { get; set; }

    [Key]
    [Column("FK_Permission_Id")]
    public int FkPermissionId { get; set; }

    /// <summary>
    /// Only a type is given, so the column name defaults to the property name, Created.
    /// </summary>
    [Column(TypeName = "datetime")]
    public DateTime Created { get; set; }

    /// <summary>
    /// The creator's user id, stored as a plain int. No User navigation is declared for it.
    /// </summary>
    [Column("FK_Created_By")]
    public int FkCreatedBy { get; set; }

    [ForeignKey("FkProfileId")]
    [InverseProperty("ProfilesPermissions")]
    public virtual Profile FkProfile { get; set; } = null!;

    [ForeignKey("FkPermissionId")]
    [InverseProperty("ProfilesPermissions")]
    public virtual Permission FkPermission { get; set; } = null!;
}
