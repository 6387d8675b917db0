/*
 * Holds a localized name and description for one permission, tied by the required FkPermissionId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Profiles;
#nullable disable

namespace Torsavex.CES.API.Core.Data.Entities.Permissions;

[Table("Permissions_Texts")]
public class PermissionText
{
    [Key]
    [Column("PK_Permission_Text_Id")]
    public int PkPermissionTextId { get; set; }
    [Column("FK_Permission_Id")]
    public int FkPermissionId { get; set; }
    [StringLength(2)]
    public string Language { get; set; }
    [StringLength(255)]
    public string Name { get; set; }
    public string Description { get; set; }

    /// <summary>
    /// The inverse name PermissionsTexts must match the collection on Permission exactly, since the
    /// string is checked only when the model is built.
    /// </summary>
    [ForeignKey("FkPermissionId")]
    [InverseProperty("PermissionsTexts")]
    public virtual Permission FkPermission { get; set; }
}
