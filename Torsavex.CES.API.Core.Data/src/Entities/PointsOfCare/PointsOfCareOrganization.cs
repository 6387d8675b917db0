/*
 * Links one point-of-care version to one organization version and tracks that link's lifecycle. It
 * holds its own record state, the parent's record state, its creation date, and optional approval
 * and obsolescence dates with the users behind them. The four foreign key columns together form
 * the key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
#nullable disable

namespace Torsavex.CES.API.Core.Data.Entities.PointsOfCare;

[Table("Points_Of_Care_Organizations")]
public class PointsOfCareOrganization
{
    /// <summary>
    /// With all four columns as the key, a given pair of versions can be linked at most once.
    /// Linking a new version of either side takes a new row.
    /// </summary>
    [Key]
    [Column("FK_Point_Of_Care_Id")]
    public int FkPointOfCareId { get; set; }
    [Key]
    [Column("FK_Point_Of_Care_Version")]
    public int FkPointOfCareVersion { get; set; }
    [Key]
    [Column("FK_Organization_Parent_Id")]
    public int FkOrganizationParentId { get; set; }
    [Key]
    [Column("FK_Organization_Parent_Version")]
    public int FkOrganizationParentVersion { get; set; }
    public string Observations { get; set; }
    /// <summary>
    /// Both state references point at RecordStateType, so each navigation below names its own
    /// inverse collection to keep them apart.
    /// </summary>
    [Column("FK_Record_State_Type_Id")]
    public int FkRecordStateTypeId { get; set; }
    [Column("FK_Parent_Record_State_Type_Id")]
    public int FkParentRecordStateTypeId { get; set; }
    [Column("Created_Date", TypeName = "datetime")]
    public DateTime CreatedDate { get; set; }
    /// <summary>
    /// ApprovedDate and ObsoletedDate stay null until the link is approved or made obsolete, while
    /// CreatedDate is required.
    /// </summary>
    [Column("Approved_Date", TypeName = "datetime")]
    public DateTime? ApprovedDate { get; set; }
    [Column("Obsoleted_Date", TypeName = "datetime")]
    public DateTime? ObsoletedDate { get; set; }
    /// <summary>
    /// The user who approved the link, set with ApprovedDate.
    /// </summary>
    [Column("FK_Approved_By")]
    public int? ApprovedBy { get; set; }

    /// <summary>
    /// Unlike the nullable parent pair on PointsOfCare, these key parts are required, so every link
    /// row names an organization version.
    /// </summary>
    [ForeignKey("FkOrganizationParentId,FkOrganizationParentVersion")]
    [InverseProperty("PointsOfCareOrganizations")]
    public virtual Organizations.Organization FkOrganizationParent { get; set; }
    [ForeignKey("FkParentRecordStateTypeId")]
    [InverseProperty("PointsOfCareOrganizationFkParentRecordStateTypes")]
    public virtual RecordStateType FkParentRecordStateType { get; set; }
    [ForeignKey("FkPointOfCareId,FkPointOfCareVersion")]
    [InverseProperty("PointsOfCareOrganizations")]
    public virtual PointsOfCare FkPointOfCare { get; set; }
    [ForeignKey("FkRecordStateTypeId")]
    [InverseProperty("PointsOfCareOrganizationFkRecordStateTypes")]
    public virtual RecordStateType FkRecordStateType { get; set; }
    /// <summary>
    /// The user who made the link obsolete, set with ObsoletedDate.
    /// </summary>
    [Column("FK_Obsoleted_By")]
    public int? ObsoletedBy { get; set; }
}
