/*
 * Maps the Point_Of_Care_Refusal table. Each row hangs off one point-of-care version and has
 * required links to that version, to a refusal type and to the refusing user.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.RefusalTypes;
using Torsavex.CES.API.Core.Data.Entities.Users;

namespace Torsavex.CES.API.Core.Data.Entities.PointsOfCare;

/// <summary>
/// One refusal of one version of a point of care, recording its type, who refused it and when.
/// </summary>
[Table("Point_Of_Care_Refusal")]
public class PointOfCareRefusal
{
    /// <summary>
    /// A surrogate key, so one point-of-care version can be refused any number of times.
    /// </summary>
    [Key]
    [Column("PK_Point_Of_Care_Refusal_Id")]
    public int PkPointOfCareRefusalId { get; set; }

    /// <summary>
    /// Together with FkPointOfCareVersion this forms the two-part foreign key. Both parts are
    /// non-nullable, so a refusal must name an existing version.
    /// </summary>
    [Column("FK_Point_Of_Care_Id")]
    public int FkPointOfCareId { get; set; }

    [Column("FK_Point_Of_Care_Version")]
    public int FkPointOfCareVersion { get; set; }

    [Column("FK_Refusal_Type_Id")]
    public int FkRefusalTypeId { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// Mapped to a datetime column with no offset, so the time zone of the value is up to the code
    /// that writes it.
    /// </summary>
    [Column("Refusal_Date", TypeName = "datetime")]
    public DateTime RefusalDate { get; set; }

    /// <summary>
    /// The refusing user's id, resolved through FkRefusalByNavigation.
    /// </summary>
    [Column("FK_Refusal_By")]
    public int FkRefusalBy { get; set; }

    [ForeignKey("FkPointOfCareId,FkPointOfCareVersion")]
    [InverseProperty("PointOfCareRefusals")]
    public virtual PointsOfCare FkPointOfCare { get; set; } = null!;

    [ForeignKey("FkRefusalBy")]
    [InverseProperty("PointOfCareRefusals")]
    public virtual User FkRefusalByNavigation { get; set; } = null!;

    [ForeignKey("FkRefusalTypeId")]
    [InverseProperty("PointOfCareRefusals")]
    public virtual RefusalType FkRefusalType { get; set; } = null!;
}
