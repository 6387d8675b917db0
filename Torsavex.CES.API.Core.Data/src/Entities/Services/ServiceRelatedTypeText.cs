/*
 * Maps one translated name and description for a ServiceRelatedType, one row per language.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Service_Related_Type_Texts")]
public class ServiceRelatedTypeText
{
    [Key]
    [Column("PK_Service_Related_Type_Text_Id")]
    public int PkServiceRelatedTypeTextId { get; set; }

    [Column("FK_Service_Related_Type_Id")]
    public int FkServiceRelatedTypeId { get; set; }

    /// <summary>
    /// The language code is limited to two characters. Name is capped at 255 characters, and
    /// Description has no length limit here.
    /// </summary>
    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    [ForeignKey("FkServiceRelatedTypeId")]
    [InverseProperty("ServiceRelatedTypeTexts")]
    public virtual ServiceRelatedType FkServiceRelatedType { get; set; } = null!;
}
