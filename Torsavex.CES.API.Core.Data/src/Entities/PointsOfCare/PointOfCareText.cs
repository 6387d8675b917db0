/*
 * Maps the Point_Of_Care_Texts table, which holds per-language texts for one point-of-care
 * version, linked through a two-part foreign key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.PointsOfCare;

/// <summary>
/// One translated text per row for a point-of-care version.
/// </summary>
[Table("Point_Of_Care_Texts")]
public class PointOfCareText
{
    [Key]
    [Column("PK_Point_Of_Care_Text_Id")]
    public int PkPointOfCareTextId { get; set; }

    /// <summary>
    /// Paired with FkPointOfCareVersion, so the texts belong to one version and are not shared with
    /// other versions.
    /// </summary>
    [Column("FK_Point_Of_Care_Id")]
    public int FkPointOfCareId { get; set; }

    [Column("FK_Point_Of_Care_Version")]
    public int FkPointOfCareVersion { get; set; }

    /// <summary>
    /// At most two characters. Nothing here prevents two rows with the same language for one
    /// version.
    /// </summary>
    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    [StringLength(64)]
    public string? Abreviation { get; set; }

    public string? Keywords { get; set; }

    /// <summary>
    /// Preconditions, opening hours and attendance restrictions are free text per language, not
    /// structured data.
    /// </summary>
    [Column("Pre_Conditions")]
    public string? PreConditions { get; set; }

    [Column("Opening_Hours")]
    public string? OpeningHours { get; set; }

    [Column("Attendance_Restrictions")]
    public string? AttendanceRestrictions { get; set; }

    [Column("Version_Comments")]
    public string? VersionComments { get; set; }

    [ForeignKey("FkPointOfCareId,FkPointOfCareVersion")]
    [InverseProperty("PointOfCareTexts")]
    public virtual PointsOfCare FkPointOfCare { get; set; } = null!;
}
