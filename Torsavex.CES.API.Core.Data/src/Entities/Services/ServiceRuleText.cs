/*
 * Maps one translated name and description for a ServiceRule, one row per language.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Service_Rule_Texts")]
public class ServiceRuleText
{
    [Key]
    [Column("PK_Service_Rule_Text_Id")]
    public int PkServiceRuleTextId { get; set; }

    [Column("FK_Service_Rule_Id")]
    public int FkServiceRuleId { get; set; }

    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// This link is required through the non-nullable FkServiceRuleId, and ServiceRule's
    /// ServiceRuleTexts collection is its other side.
    /// </summary>
    [ForeignKey("FkServiceRuleId")]
    [InverseProperty("ServiceRuleTexts")]
    public virtual ServiceRule FkServiceRule { get; set; } = null!;
}
