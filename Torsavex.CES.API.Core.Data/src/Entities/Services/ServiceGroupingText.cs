/*
 * Maps one translated name and description for a ServiceGrouping, one row per language.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Service_Grouping_Texts")]
public class ServiceGroupingText
{
    [Key]
    [Column("PK_Service_Grouping_Text_Id")]
    public int PkServiceGroupingTextId { get; set; }

    [Column("FK_Service_Grouping_Id")]
    public int FkServiceGroupingId { get; set; }

    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// This link is required because FkServiceGroupingId is not nullable. null! only hides the
    /// compiler warning until the link is assigned or loaded.
    /// </summary>
    [ForeignKey("FkServiceGroupingId")]
    [InverseProperty("ServiceGroupingTexts")]
    public virtual ServiceGrouping FkServiceGrouping { get; set; } = null!;
}
