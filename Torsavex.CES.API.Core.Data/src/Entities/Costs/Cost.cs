/*
 * Maps a row of Costs: a named cost with a description, an integer tax, condition and formula
 * strings of up to 128 characters, a required rounding type and a count of decimals.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities;

namespace Torsavex.CES.API.Core.Data.Entities.Costs;

[Table("Costs")]
public class Cost : EntityBase
{
    [Key]
    [Column("PK_Cost_Id")]
    public int PkCostId { get; set; }

    [StringLength(128)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    public int Tax { get; set; }

    [StringLength(128)]
    public string? Condition { get; set; }

    [StringLength(128)]
    public string? Formula { get; set; }

    [Column("FK_Round_Type_Id")]
    public int FkRoundTypeId { get; set; }

    /// <summary>
    /// Stored as a byte, so it ranges from 0 to 255.
    /// </summary>
    [Column("Round_Decimal")]
    public byte RoundDecimal { get; set; }

    [ForeignKey("FkRoundTypeId")]
    [InverseProperty("Costs")]
    public virtual RoundType FkRoundType { get; set; } = null!;
}
