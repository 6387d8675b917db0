/*
 * Maps a named permission to its per-language texts and to the ProfilesPermission link rows that
 * attach it to profiles. The constructor starts both collections empty, so a new permission can
 * take links before it is saved.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Profiles;

#nullable disable

namespace Torsavex.CES.API.Core.Data.Entities.Permissions;

[Table("Permissions")]
public class Permission: EntityBase
{
    public Permission()
    {
        PermissionsTexts = new HashSet<PermissionText>();
        ProfilesPermissions = new HashSet<ProfilesPermission>();
    }

    [Key]
    [Column("PK_Permission_Id")]
    public int PkPermissionId { get; set; }
    [StringLength(128)]
    public string Name { get; set; }
    public string Description { get; set; }

    [InverseProperty("FkPermission")]
    public virtual ICollection<PermissionText> PermissionsTexts { get; set; }
    [InverseProperty("FkPermission")]
    public virtual ICollection<ProfilesPermission> ProfilesPermissions { get; set; }
}
