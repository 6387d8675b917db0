/*
 * Maps one row of Refusal_Type_Texts, a name and description in one language that belongs to one
 * RefusalType through FkRefusalTypeId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.RefusalTypes;

/// <summary>
/// One translated name and description of a refusal type.
/// </summary>
[Table("Refusal_Type_Texts")]
public class RefusalTypeText
{
    [Key]
    [Column("PK_Refusal_Type_Text_Id")]
    public int PkRefusalTypeTextId { get; set; }

    [Column("FK_Refusal_Type_Id")]
    public int FkRefusalTypeId { get; set; }

    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// Paired with FkRefusalTypeId and with RefusalType.RefusalTypeTexts; it stays null until EF
    /// loads it.
    /// </summary>
    [ForeignKey("FkRefusalTypeId")]
    [InverseProperty("RefusalTypeTexts")]
    public virtual RefusalType FkRefusalType { get; set; } = null!;
}
