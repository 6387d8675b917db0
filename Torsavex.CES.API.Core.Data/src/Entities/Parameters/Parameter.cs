/*
 * Maps a named configuration parameter with a string value and grouping fields. Its per-language
 * texts are ParametersText rows that point back through FkParameter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

#nullable disable

namespace Torsavex.CES.API.Core.Data.Entities.Parameters;

/// <summary>
/// The unique index on Name makes the database reject a second parameter with the same name, so
/// Name can serve as a lookup key.
/// </summary>
[Index("Name", Name = "UQ__Paramete__737584F65D66FA3E", IsUnique = true)]
[Table("Parameters")]
public class Parameter: EntityBase
{
    public Parameter()
    {
        ParametersTexts = new HashSet<ParametersText>();
    }

    [Key]
    [Column("PK_Parameter_Id")]
    public int PkParameterId { get; set; }
    [StringLength(255)]
    public string Name { get; set; }
    public string Value { get; set; }
    public byte? Unity { get; set; }
    [StringLength(64)]
    public string Group { get; set; }
    [StringLength(512)]
    public string Notes { get; set; }
    [StringLength(64)]
    public string Field { get; set; }

    [InverseProperty("FkParameter")]
    public virtual ICollection<ParametersText> ParametersTexts { get; set; }
}
