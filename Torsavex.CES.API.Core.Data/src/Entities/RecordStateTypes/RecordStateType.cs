/*
 * Maps the Record_State_Types lookup table, which versioned objects and several link tables use
 * for their state. Each versioned entity has a single inverse collection here: documents,
 * locations, organizations, points of care and services. Each of them is matched by
 * InverseProperty to a FkRecordStateType navigation on that class. The link-table collections come
 * in pairs, one per state column, and every collection starts as an empty HashSet.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;

/// <summary>
/// Lookup of record states (draft, approved, history…) with translated texts. Link rows point here
/// twice, for their own state and their parent's, so each has two inverse collections.
/// </summary>
[Table("Record_State_Types")]
public class RecordStateType : EntityBase
{
    /// <summary>
    /// The id that FkRecordStateTypeId columns across the model refer to.
    /// </summary>
    [Key]
    [Column("PK_Record_State_Type_Id")]
    public int PkRecordStateTypeId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    /// <summary>
    /// Per-language names of each state, kept beside the single Name.
    /// </summary>
    [InverseProperty("FkRecordStateType")]
    public virtual ICollection<RecordStateTypeText> RecordStateTypeTexts { get; set; } = new HashSet<RecordStateTypeText>();

    /// <summary>
    /// Each class listed with InverseProperty("FkRecordStateType") must declare a navigation with
    /// that name, or model building fails.
    /// </summary>
    [InverseProperty("FkRecordStateType")]
    public virtual ICollection<Document> Documents { get; set; } = new HashSet<Document>();

    [InverseProperty("FkRecordStateType")]
    public virtual ICollection<Location> Locations { get; set; } = new HashSet<Location>();

    [InverseProperty("FkRecordStateType")]
    public virtual ICollection<Organization> Organizations { get; set; } = new HashSet<Organization>();

    /// <summary>
    /// Written in full because, inside this namespace, the bare name PointsOfCare resolves to the
    /// Entities.PointsOfCare namespace instead of the class.
    /// </summary>
    [InverseProperty("FkRecordStateType")]
    public virtual ICollection<PointsOfCare.PointsOfCare> PointsOfCares { get; set; } = new HashSet<PointsOfCare.PointsOfCare>();

    [InverseProperty("FkRecordStateType")]
    public virtual ICollection<Service> Services { get; set; } = new HashSet<Service>();

    /// <summary>
    /// From here on the collections come in pairs. One holds rows whose own state is this one, and
    /// the other holds rows whose parent's state is this one.
    /// </summary>
    [InverseProperty("FkRecordStateType")]
    public virtual ICollection<LocationsOrganization> LocationsOrganizationFkRecordStateTypes { get; set; } = new HashSet<LocationsOrganization>();

    [InverseProperty("FkParentRecordStateType")]
    public virtual ICollection<LocationsOrganization> LocationsOrganizationFkParentRecordStateTypes { get; set; } = new HashSet<LocationsOrganization>();

    [InverseProperty("FkRecordStateType")]
    public virtual ICollection<OrganizationsOrganization> OrganizationsOrganizationFkRecordStateTypes { get; set; } = new HashSet<OrganizationsOrganization>();

    [InverseProperty("FkParentRecordStateType")]
    public virtual ICollection<OrganizationsOrganization> OrganizationsOrganizationFkParentRecordStateTypes { get; set; } = new HashSet<OrganizationsOrganization>();

    [InverseProperty("FkRecordStateType")]
    public virtual ICollection<PointsOfCareOrganization> PointsOfCareOrganizationFkRecordStateTypes { get; set; } = new HashSet<PointsOfCareOrganization>();

    [InverseProperty("FkParentRecordStateType")]
    public virtual ICollection<PointsOfCareOrganization> PointsOfCareOrganizationFkParentRecordStateTypes { get; set; } = new HashSet<PointsOfCareOrganization>();

    [InverseProperty("FkRecordStateType")]
    public virtual ICollection<ServicesOrganization> ServicesOrganizationFkRecordStateTypes { get; set; } = new HashSet<ServicesOrganization>();

    [InverseProperty("FkParentRecordStateType")]
    public virtual ICollection<ServicesOrganization> ServicesOrganizationFkParentRecordStateTypes { get; set; } = new HashSet<ServicesOrganization>();

    /// <summary>
    /// ServicesPointsOfCare is the exception. Its second state column is FkExternalRecordStateType,
    /// not a parent state.
    /// </summary>
    [InverseProperty("FkRecordStateType")]
    public virtual ICollection<ServicesPointsOfCare> ServicesPointsOfCareFkRecordStateTypes { get; set; } = new HashSet<ServicesPointsOfCare>();

    /// <summary>
    /// DocumentsDocument and DocumentsOrganization keep their state ids without navigations, so
    /// they have no collections here.
    /// </summary>
    [InverseProperty("FkExternalRecordStateType")]
    public virtual ICollection<ServicesPointsOfCare> ServicesPointsOfCareFkExternalRecordStateTypes { get; set; } = new HashSet<ServicesPointsOfCare>();
}
