/*
 * Maps one row of the Addresses table to an entity with optional links to a versioned Location and
 * to four Division rows, plus collections of the channels, organizations and points of care that
 * point back at it. Each optional foreign key is a nullable int, so null means no related row. The
 * data annotations, not the property names, fix the table and column names, the string lengths and
 * which inverse navigation each link pairs with.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities;
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;

namespace Torsavex.CES.API.Core.Data.Entities.Addresses;

[Table("Addresses")]
public class Address : EntityBase
{
    [Key]
    [Column("PK_Address_Id")]
    public int PkAddressId { get; set; }

    /// <summary>
    /// Together with FkLocationVersion this forms a two-part key into Location, and EF treats the
    /// link as absent if either part is null; for example, 7 and 2 match the Location row whose key
    /// parts are 7 and 2.
    /// </summary>
    [Column("FK_Location_Id")]
    public int? FkLocationId { get; set; }

    [Column("FK_Location_Version")]
    public int? FkLocationVersion { get; set; }

    [Column("FK_Division_Id")]
    public int? FkDivisionId { get; set; }

    [Column("Zip_Code")]
    [StringLength(8)]
    public string? ZipCode { get; set; }

    [Column("FK_Island_Id")]
    public int? FkIslandId { get; set; }

    [Column("FK_County_Id")]
    public int? FkCountyId { get; set; }

    [Column("FK_Parish_Id")]
    public int? FkParishId { get; set; }

    [StringLength(128)]
    public string? Locality { get; set; }

    [Column("Address")]
    [StringLength(255)]
    public string? Address1 { get; set; }

    [StringLength(64)]
    public string? Latitude { get; set; }

    [StringLength(64)]
    public string? Longitude { get; set; }

    /// <summary>
    /// Four navigations here target Division, so each one names its own inverse collection; without
    /// InverseProperty, EF could not tell which Division collection belongs to which foreign key.
    /// </summary>
    [ForeignKey("FkCountyId")]
    [InverseProperty("AddressFkCounties")]
    public virtual Division? FkCounty { get; set; }

    [ForeignKey("FkDivisionId")]
    [InverseProperty("AddressFkDivisions")]
    public virtual Division? FkDivision { get; set; }

    [ForeignKey("FkIslandId")]
    [InverseProperty("AddressFkIslands")]
    public virtual Division? FkIsland { get; set; }

    /// <summary>
    /// The two names must be listed in the same order as Location's key parts.
    /// </summary>
    [ForeignKey("FkLocationId,FkLocationVersion")]
    [InverseProperty("Addresses")]
    public virtual Location? FkLocation { get; set; }

    [ForeignKey("FkParishId")]
    [InverseProperty("AddressFkParishes")]
    public virtual Division? FkParish { get; set; }

    [InverseProperty("FkAddress")]
    public virtual ICollection<Channel> Channels { get; set; } = new HashSet<Channel>();

    [InverseProperty("FkAddress")]
    public virtual ICollection<Organization> Organizations { get; set; } = new HashSet<Organization>();

    [InverseProperty("FkAddress")]
    public virtual ICollection<PointsOfCare.PointsOfCare> PointsOfCares { get; set; } = new HashSet<PointsOfCare.PointsOfCare>();

    public Address() {
        Channels = new HashSet<Channel>();
        Organizations = new HashSet<Organization>();
        PointsOfCares = new HashSet<PointsOfCare.PointsOfCare>();
    }
}
