/*
 * Maps the Recipient_Type_Texts table, the per-language side of RecipientType.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Recipients;

/// <summary>
/// One translated name and description of a recipient type.
/// </summary>
[Table("Recipient_Type_Texts")]
public class RecipientTypeText
{
    [Key]
    [Column("PK_Recipient_Type_Text_Id")]
    public int PkRecipientTypeTextId { get; set; }

    /// <summary>
    /// Non-nullable, so each text row belongs to exactly one recipient type.
    /// </summary>
    [Column("FK_Recipient_Type_Id")]
    public int FkRecipientTypeId { get; set; }

    /// <summary>
    /// Two-character limit. No uniqueness per type and language is declared here.
    /// </summary>
    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    [ForeignKey("FkRecipientTypeId")]
    [InverseProperty("RecipientTypeTexts")]
    public virtual RecipientType FkRecipientType { get; set; } = null!;
}
