using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.PointsOfCare;

/// <summary>
/// Link from one point-of-care version to an external system; the key is point-of-care id, version
/// and external id together.
/// </summary>
[Table("Point_Of_Care_External_Systems")]
public class PointOfCareExternalSystem
{
    [Key]
    [Column("FK_Point_Of_Care_Id")]
    public int FkPointOfCareId { get; set; }

    [Key]
    [Column("FK_Point_Of_Care_Version")]
    public int FkPointOfCareVersion { get; set; }

    [Key]
    [Column("PK_Point_Of_Care_External_Id")]
    public int PkPointOfCareExternalId { get; set; }

    [Column("External_System_Name")]
    [StringLength(128)]
    public string? ExternalSystemName { get; set; }

    [ForeignKey("FkPointOfCareId,FkPointOfCareVersion")]
    [InverseProperty("PointOfCareExternalSystems")]
    public virtual PointsOfCare FkPointOfCare { get; set; } = null!;
}
