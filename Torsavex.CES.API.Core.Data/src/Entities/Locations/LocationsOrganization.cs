/*
 * Links one location version to one version of a parent organization in Locations_Organizations,
 * with observations, two record states and the created, approved and obsoleted dates. Each side is
 * reached through a two-column foreign key of id and version, so a new version of either side
 * needs a new row to be linked.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;

namespace Torsavex.CES.API.Core.Data.Entities.Locations;

[Table("Locations_Organizations")]
public class LocationsOrganization
{
    /// <summary>
    /// Each of the four [Key] properties is part of the identity, so one location version can be
    /// linked to the same parent organization version only once.
    /// </summary>
    [Key]
	[Column("FK_Location_Id")]
	public int FkLocationId { get; set; }

	[Key]
	[Column("FK_Location_Version")]
	public int FkLocationVersion { get; set; }

	[Key]
	[Column("FK_Organization_Parent_Id")]
	public int FkOrganizationParentId { get; set; }

	[Key]
	[Column("FK_Organization_Parent_Version")]
	public int FkOrganizationParentVersion { get; set; }


	public string? Observations { get; set; }

	[Column("FK_Record_State_Type_Id")]
	public int FkRecordStateTypeId { get; set; }

	[Column("FK_Parent_Record_State_Type_Id")]
	public int FkParentRecordStateTypeId { get; set; }

	[Column("Created_Date", TypeName = "datetime")]
	public DateTime CreatedDate { get; set; }

	[Column("Approved_Date", TypeName = "datetime")]
	public DateTime? ApprovedDate { get; set; }

	[Column("Obsoleted_Date", TypeName = "datetime")]
	public DateTime? ObsoletedDate { get; set; }

	[ForeignKey("FkLocationId,FkLocationVersion")]
	[InverseProperty("LocationsOrganizations")]
	public virtual Location FkLocation { get; set; } = null!;

	[ForeignKey("FkOrganizationParentId,FkOrganizationParentVersion")]
	[InverseProperty("LocationsOrganizations")]
	public virtual Organization FkOrganizationParent { get; set; } = null!;

	/// <summary>
	/// Two navigations reach RecordStateType, so each names a distinct inverse collection; without
	/// that the model could not tell the two relationships apart.
	/// </summary>
	[ForeignKey("FkParentRecordStateTypeId")]
	[InverseProperty("LocationsOrganizationFkParentRecordStateTypes")]
	public virtual RecordStateType FkParentRecordStateType { get; set; } = null!;

	[ForeignKey("FkRecordStateTypeId")]
	[InverseProperty("LocationsOrganizationFkRecordStateTypes")]
	public virtual RecordStateType FkRecordStateType { get; set; } = null!;

}
