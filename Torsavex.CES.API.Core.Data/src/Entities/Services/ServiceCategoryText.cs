/*
 * Maps one translated name and description for a ServiceCategory, one row per language.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Service_Category_Texts")]
public class ServiceCategoryText
{
    [Key]
    [Column("PK_Service_Category_Text_Id")]
    public int PkServiceCategoryTextId { get; set; }

    [Column("FK_Service_Category_Id")]
    public int FkServiceCategoryId { get; set; }

    /// <summary>
    /// The language code is limited to two characters.
    /// </summary>
    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// null! only silences the nullable warning. The navigation is null until it is assigned or
    /// loaded, and the link is required because FkServiceCategoryId is not nullable.
    /// </summary>
    [ForeignKey("FkServiceCategoryId")]
    [InverseProperty("ServiceCategoryTexts")]
    public virtual ServiceCategory FkServiceCategory { get; set; } = null!;
}
