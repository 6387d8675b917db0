/*
 * Maps the Divisions table as a tree of administrative divisions, each tagged with a division
 * type. The nullable FkDivisionId and its FkDivision navigation form a self-reference, and
 * InverseFkDivision is the other end of it. Walking up or down the tree therefore goes through
 * these two properties. Organizations, locations and addresses refer back to divisions. Every
 * collection starts as an empty HashSet, so items can be added to a new instance without null
 * checks.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;

namespace Torsavex.CES.API.Core.Data.Entities.Divisions;

/// <summary>
/// An administrative division (island, county, parish…) of a division type; FkDivisionId points at
/// the parent division and is null at the top of the tree.
/// </summary>
[Table("Divisions")]
public class Division : EntityBase
{
    /// <summary>
    /// A single-column key. Divisions have no version number, unlike the versioned entities.
    /// </summary>
    [Key]
    [Column("PK_Division_Id")]
    public int PkDivisionId { get; set; }

    [Column("FK_Division_Type_Id")]
    public int FkDivisionTypeId { get; set; }

    [Column("FK_Division_Id")]
    public int? FkDivisionId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    /// <summary>
    /// FkDivisionTypeId is a non-nullable int, so every division must reference an existing
    /// division type.
    /// </summary>
    [ForeignKey("FkDivisionTypeId")]
    [InverseProperty("Divisions")]
    public virtual DivisionType FkDivisionType { get; set; }

    [ForeignKey("FkDivisionId")]
    [InverseProperty("InverseFkDivision")]
    public virtual Division FkDivision { get; set; }

    /// <summary>
    /// Holds direct children only. Grandchildren are reached through each child's own
    /// InverseFkDivision.
    /// </summary>
    [InverseProperty("FkDivision")]
    public virtual ICollection<Division> InverseFkDivision { get; set; } = new HashSet<Division>();

    /// <summary>
    /// Organizations whose FkDivision navigation points at this division.
    /// </summary>
    [InverseProperty("FkDivision")]
    public virtual ICollection<Organization> Organizations { get; set; } = new HashSet<Organization>();

    /// <summary>
    /// Locations and addresses point here four times (division, island, county, parish), each
    /// through its own collection.
    /// </summary>
    [InverseProperty("FkDivision")]
    public virtual ICollection<Location> LocationFkDivisions { get; set; } = new HashSet<Location>();

    [InverseProperty("FkIsland")]
    public virtual ICollection<Location> LocationFkIslands { get; set; } = new HashSet<Location>();

    [InverseProperty("FkCounty")]
    public virtual ICollection<Location> LocationFkCounties { get; set; } = new HashSet<Location>();

    [InverseProperty("FkParish")]
    public virtual ICollection<Location> LocationFkParishes { get; set; } = new HashSet<Location>();

    [InverseProperty("FkDivision")]
    public virtual ICollection<Address> AddressFkDivisions { get; set; } = new HashSet<Address>();

    [InverseProperty("FkIsland")]
    public virtual ICollection<Address> AddressFkIslands { get; set; } = new HashSet<Address>();

    [InverseProperty("FkCounty")]
    public virtual ICollection<Address> AddressFkCounties { get; set; } = new HashSet<Address>();

    [InverseProperty("FkParish")]
    public virtual ICollection<Address> AddressFkParishes { get; set; } = new HashSet<Address>();
}
