/*
 * Maps a row of Round_Types: a named rounding type with a description and the costs whose
 * FkRoundTypeId points to it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities;

namespace Torsavex.CES.API.Core.Data.Entities.Costs;

[Table("Round_Types")]
public class RoundType : EntityBase
{
    /// <summary>
    /// Sets Costs to an empty set, so the collection is empty rather than null on a new instance.
    /// </summary>
    public RoundType() {
        Costs = new HashSet<Cost>();
    }

    [Key]
    [Column("PK_Round_Type_Id")]
    public int PkRoundTypeId { get; set; }

    [StringLength(128)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    [InverseProperty("FkRoundType")]
    public virtual ICollection<Cost> Costs { get; set; } = new HashSet<Cost>();
}
