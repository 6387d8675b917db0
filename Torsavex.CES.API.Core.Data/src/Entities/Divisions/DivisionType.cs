/*
 * Maps a row of Division_Types: a named type with its language-specific texts, plus the divisions
 * and organizations that reference it. Division and Organization both pair back here through a
 * navigation with the same name, FkDivisionType.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Organizations;

namespace Torsavex.CES.API.Core.Data.Entities.Divisions;

[Table("Division_Types")]
public class DivisionType : EntityBase
{
    [Key]
    [Column("PK_Division_Type_Id")]
    public int PkDivisionTypeId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    [InverseProperty("FkDivisionType")]
    public virtual ICollection<DivisionTypeText> DivisionTypeTexts { get; set; } = new HashSet<DivisionTypeText>();

    /// <summary>
    /// Starts all three collections empty, so callers can add to them right away.
    /// </summary>
    public DivisionType() {
        DivisionTypeTexts = new HashSet<DivisionTypeText>();
        Divisions = new HashSet<Division>();
        Organizations = new HashSet<Organization>();
    }

    [InverseProperty("FkDivisionType")]
    public virtual ICollection<Division> Divisions { get; set; } = new HashSet<Division>();

    [InverseProperty("FkDivisionType")]
    public virtual ICollection<Organization> Organizations { get; set; } = new HashSet<Organization>();
}
