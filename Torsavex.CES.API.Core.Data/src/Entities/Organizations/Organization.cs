/*
 * Maps one versioned organization row to an Entity Framework Core entity: its scalar columns, its
 * references to lookup and user rows, and the collections of rows that point back at it. Each
 * version is its own row, identified by the id and version pair, and every organization reference
 * shown here carries both parts. Organizations form a tree through the parent pair. They are also
 * joined to documents, locations, points of care, services and other organizations through link
 * entities.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Entities.Requirements;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Entities.Profiles;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.EconomicActivities;
using Torsavex.CES.API.Core.Data.Entities.RefusalTypes;
#nullable disable

namespace Torsavex.CES.API.Core.Data.Entities.Organizations;

[Table("Organizations")]
public class Organization: ObjectBase
{
    /// <summary>
    /// New instances start active; when EF Core loads a row, the stored value replaces this
    /// default.
    /// </summary>
    [Column("Organization_Active")]
    public bool OrganizationActive { get; set; } = true;

    /// <summary>
    /// Every collection starts as an empty HashSet, so code that builds a new organization can call
    /// Add on any navigation before saving, without a null check.
    /// </summary>
    public Organization()
    {
        Contacts = new HashSet<Contact>();
        Documents = new HashSet<Document>();
        DocumentsOrganizations = new HashSet<DocumentsOrganization>();
        InverseFkOrganizationParent = new HashSet<Organization>();
        Locations = new HashSet<Location>();
        LocationsOrganizations = new HashSet<LocationsOrganization>();
        OrganizationExternalSystems = new HashSet<OrganizationExternalSystem>();
        OrganizationRefusals = new HashSet<OrganizationRefusal>();
        OrganizationRelateds = new HashSet<OrganizationRelated>();
        OrganizationRelatedRelateds = new HashSet<OrganizationRelated>();
        OrganizationTexts = new HashSet<OrganizationText>();
        OrganizationsOrganizationFkOrganizationParents = new HashSet<OrganizationsOrganization>();
        OrganizationsOrganizationFkOrganizations = new HashSet<OrganizationsOrganization>();
        PointsOfCareOrganizations = new HashSet<PointsOfCareOrganization>();
        PointsOfCares = new HashSet<PointsOfCare.PointsOfCare>();
        Services = new HashSet<Service>();
        ServicesOrganizations = new HashSet<ServicesOrganization>();
    }

    /// <summary>
    /// Both id and version are marked as keys, so the pair identifies a row and several versions of
    /// one id can coexist. A foreign key to an organization must name both parts, as the parent
    /// pair below does.
    /// </summary>
    [Key]
    [Column("PK_Organization_Id")]
    public int PkOrganizationId { get; set; }
    [Key]
    [Column("PK_Organization_Version")]
    public int PkOrganizationVersion { get; set; }
    /// <summary>
    /// With FkOrganizationParentId and FkOrganizationParentVersion both null, the organization has
    /// no parent and sits at the root of the tree; with both set, it points at one exact parent
    /// version.
    /// </summary>
    [Column("Fk_Organization_Parent_Id")]
    public int? FkOrganizationParentId { get; set; }
    [Column("Fk_Organization_Parent_Version")]
    public int? FkOrganizationParentVersion { get; set; }
    /// <summary>
    /// StringLength caps the value at 16 characters, and EF Core uses that as the mapped column
    /// length.
    /// </summary>
    [Column("NIPC")]
    [StringLength(16)]
    public string Nipc { get; set; }
    [Column("FK_Organization_Type_Id")]
    public int? FkOrganizationTypeId { get; set; }
    [Column("FK_Economic_Activity_Id")]
    public int? FkEconomicActivityId { get; set; }
    [Column("Group_Name")]
    public int? GroupName { get; set; }
    [Column("FK_Icon_Attachment_Id")]
    public int? FkIconAttachmentId { get; set; }
    [Column("FK_Division_Type_Id")]
    public int? FkDivisionTypeId { get; set; }
    [Column("FK_Division_Id")]
    public int? FkDivisionId { get; set; }
    [Column("FK_Address_Id")]
    public int? FkAddressId { get; set; }
    [Column("Can_Have_Services")]
    public bool? CanHaveServices { get; set; }
    [Column("Can_Have_Points_Of_Care")]
    public bool? CanHavePointsOfCare { get; set; }
    /// <summary>
    /// With no Column attribute, this maps by convention to a column of the same name.
    /// </summary>
    public bool? National { get; set; }
    [Column("Import_Id")]
    public int? ImportId { get; set; }
    /// <summary>
    /// Position among the children of the parent organization in the tree view.
    /// </summary>
    [Column("Tree_Order")]
    public int? TreeOrder { get; set; }

    /// <summary>
    /// Each reference pairs a navigation with the key property named in ForeignKey and with the
    /// collection named in InverseProperty on the other class. String names are checked only when
    /// EF Core builds the model, so renaming those properties breaks at that point rather than at
    /// compile time.
    /// </summary>
    [ForeignKey("FkAddressId")]
    [InverseProperty("Organizations")]
    public virtual Addresses.Address FkAddress { get; set; }
    /// <summary>
    /// The three user references use nameof, so renaming the matching collection on User breaks the
    /// build instead.
    /// </summary>
    [ForeignKey("FkApprovedBy")]
    [InverseProperty(nameof(Users.User.OrganizationFkApprovedByNavigations ))]
    public virtual Users.User FkApprovedByNavigation { get; set; }
    [ForeignKey("FkCreatedBy")]
    [InverseProperty(nameof(Users.User.OrganizationFkCreatedByNavigations ))]
    public virtual Users.User FkCreatedByNavigation { get; set; }
    [ForeignKey("FkUpdatedBy")]
    [InverseProperty(nameof(Users.User.OrganizationFkUpdatedByNavigations ))]
    public virtual Users.User FkUpdatedByNavigation { get; set; }
    [ForeignKey("FkDivisionId")]
    [InverseProperty("Organizations")]
    public virtual Divisions.Division FkDivision { get; set; }
    [ForeignKey("FkDivisionTypeId")]
    [InverseProperty("Organizations")]
    public virtual DivisionType FkDivisionType { get; set; }
    [ForeignKey("FkEconomicActivityId")]
    [InverseProperty("Organizations")]
    public virtual EconomicActivity FkEconomicActivity { get; set; }
    [ForeignKey("FkIconAttachmentId")]
    [InverseProperty("Organizations")]
    public virtual Attachments.Attachment FkIconAttachment { get; set; }
    /// <summary>
    /// This navigation and InverseFkOrganizationParent are the two ends of one self-referencing
    /// relationship. Once EF Core detects changes, a child whose FkOrganizationParent is set
    /// appears in its parent's InverseFkOrganizationParent.
    /// </summary>
    [ForeignKey("FkOrganizationParentId,FkOrganizationParentVersion")]
    [InverseProperty("InverseFkOrganizationParent")]
    public virtual Organization FkOrganizationParent { get; set; }
    [ForeignKey("FkOrganizationTypeId")]
    [InverseProperty("Organizations")]
    public virtual OrganizationType FkOrganizationType { get; set; }
    [ForeignKey("FkRecordStateTypeId")]
    [InverseProperty("Organizations")]
    public virtual RecordStateTypes.RecordStateType FkRecordStateType { get; set; }
    [InverseProperty("FkOrganization")]
    public virtual ICollection<Contact> Contacts { get; set; }
    /// <summary>
    /// Documents, Locations, PointsOfCares and Services hold rows whose own parent reference is
    /// this organization. DocumentsOrganizations, LocationsOrganizations, PointsOfCareOrganizations
    /// and ServicesOrganizations hold separate link rows.
    /// </summary>
    [InverseProperty("FkOrganizationParent")]
    public virtual ICollection<Document> Documents { get; set; }
    [InverseProperty("FkOrganizationParent")]
    public virtual ICollection<DocumentsOrganization> DocumentsOrganizations { get; set; }
    [InverseProperty("FkOrganizationParent")]
    public virtual ICollection<Organization> InverseFkOrganizationParent { get; set; }
    [InverseProperty("FkOrganizationParent")]
    public virtual ICollection<Location> Locations { get; set; }
    [InverseProperty("FkOrganizationParent")]
    public virtual ICollection<LocationsOrganization> LocationsOrganizations { get; set; }
    [InverseProperty("FkOrganization")]
    public virtual ICollection<OrganizationExternalSystem> OrganizationExternalSystems { get; set; }
    [InverseProperty("FkOrganization")]
    public virtual ICollection<OrganizationRefusal> OrganizationRefusals { get; set; }
    /// <summary>
    /// OrganizationRelated references Organization twice. These two collections split its rows by
    /// end: rows where this organization is FkOrganization, and rows where it is
    /// FkOrganizationRelated. Without the two InverseProperty attributes, EF Core could not pair
    /// the navigations.
    /// </summary>
    [InverseProperty("FkOrganization")]
    public virtual ICollection<OrganizationRelated> OrganizationRelateds { get; set; }
    [InverseProperty("FkOrganizationRelated")]
    public virtual ICollection<OrganizationRelated> OrganizationRelatedRelateds { get; set; }
    [InverseProperty("FkOrganization")]
    public virtual ICollection<OrganizationText> OrganizationTexts { get; set; }
    /// <summary>
    /// OrganizationsOrganization likewise has two organization ends, FkOrganizationParent and
    /// FkOrganization, each with its own collection here.
    /// </summary>
    [InverseProperty("FkOrganizationParent")]
    public virtual ICollection<OrganizationsOrganization> OrganizationsOrganizationFkOrganizationParents { get; set; }
    [InverseProperty("FkOrganization")]
    public virtual ICollection<OrganizationsOrganization> OrganizationsOrganizationFkOrganizations { get; set; }
    [InverseProperty("FkOrganizationParent")]
    public virtual ICollection<PointsOfCareOrganization> PointsOfCareOrganizations { get; set; }
    /// <summary>
    /// The type is written PointsOfCare.PointsOfCare because the namespace and the class share that
    /// name.
    /// </summary>
    [InverseProperty("FkOrganizationParent")]
    public virtual ICollection<PointsOfCare.PointsOfCare> PointsOfCares { get; set; }
    [InverseProperty("FkOrganizationParent")]
    public virtual ICollection<Service> Services { get; set; }
    [InverseProperty("FkOrganizationParent")]
    public virtual ICollection<ServicesOrganization> ServicesOrganizations { get; set; }
}
