/*
 * Maps a row of Division_Type_Texts: a name and description for one division type, in a language
 * code of at most two characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Divisions;

[Table("Division_Type_Texts")]
public class DivisionTypeText
{
    [Key]
    [Column("PK_Division_Type_Text_Id")]
    public int PkDivisionTypeTextId { get; set; }

    /// <summary>
    /// Non-nullable, so every text row must reference a division type.
    /// </summary>
    [Column("FK_Division_Type_Id")]
    public int FkDivisionTypeId { get; set; }

    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    [ForeignKey("FkDivisionTypeId")]
    [InverseProperty("DivisionTypeTexts")]
    public virtual DivisionType FkDivisionType { get; set; } = null!;
}
