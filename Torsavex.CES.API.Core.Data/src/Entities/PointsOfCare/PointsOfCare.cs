/*
 * Maps one versioned point of care to an Entity Framework Core entity, keyed like organizations by
 * an id and version pair. It may hang directly under one organization version through the nullable
 * parent pair, and may also be tied to organizations through PointsOfCareOrganization link rows
 * that carry their own state and dates. It has optional channel and address references and user
 * audit references. Its collections of contacts, texts, refusals, external systems, requirements
 * and service links all point back through FkPointOfCare.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Entities.Requirements;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Entities.Profiles;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
#nullable disable

namespace Torsavex.CES.API.Core.Data.Entities.PointsOfCare;

[Table("Points_Of_Care")]
public class PointsOfCare: ObjectBase
{
    /// <summary>
    /// New points of care start active until a stored value is loaded or another one is set.
    /// </summary>
    [Column("Point_Of_Care_Active")]
    public bool PointOfCareActive { get; set; } = true;

    /// <summary>
    /// Each collection starts as an empty HashSet, so a new instance can take related rows before
    /// it is saved.
    /// </summary>
    public PointsOfCare()
    {
        Contacts = new HashSet<Contact>();
        PointOfCareExternalSystems = new HashSet<PointOfCareExternalSystem>();
        PointOfCareRefusals = new HashSet<PointOfCareRefusal>();
        PointOfCareTexts = new HashSet<PointOfCareText>();
        PointsOfCareOrganizations = new HashSet<PointsOfCareOrganization>();
        Requirements = new HashSet<Requirement>();
        ServicesPointsOfCares = new HashSet<ServicesPointsOfCare>();
    }

    /// <summary>
    /// Because both parts are keys, each version is its own row, and link rows such as
    /// PointsOfCareOrganization must name both the id and the version.
    /// </summary>
    [Key]
    [Column("PK_Point_Of_Care_Id")]
    public int PkPointOfCareId { get; set; }
    [Key]
    [Column("PK_Point_Of_Care_Version")]
    public int PkPointOfCareVersion { get; set; }
    [Column("FK_Channel_Id")]
    public int? FkChannelId { get; set; }
    [Column("FK_Address_Id")]
    public int? FkAddressId { get; set; }
    /// <summary>
    /// With both parts null, there is no direct parent organization. With both set, the point of
    /// care belongs to that exact organization version and appears in its PointsOfCares collection.
    /// </summary>
    [Column("Fk_Organization_Parent_Id")]
    public int? FkOrganizationParentId { get; set; }
    [Column("Fk_Organization_Parent_Version")]
    public int? FkOrganizationParentVersion { get; set; }
    [Column("Import_Id")]
    public int? ImportId { get; set; }

    [ForeignKey("FkOrganizationParentId,FkOrganizationParentVersion")]
    [InverseProperty("PointsOfCares")]
    public virtual Organizations.Organization FkOrganizationParent { get; set; }
    [ForeignKey("FkAddressId")]
    [InverseProperty("PointsOfCares")]
    public virtual Addresses.Address FkAddress { get; set; }
    /// <summary>
    /// nameof ties these three references to the collections on User at compile time; the string
    /// names on the other references are checked only when EF Core builds the model.
    /// </summary>
    [ForeignKey("FkApprovedBy")]
    [InverseProperty(nameof(Users.User.PointsOfCareFkApprovedByNavigations ))]
    public virtual Users.User FkApprovedByNavigation { get; set; }
    [ForeignKey("FkCreatedBy")]
    [InverseProperty(nameof(Users.User.PointsOfCareFkCreatedByNavigations ))]
    public virtual Users.User FkCreatedByNavigation { get; set; }
    [ForeignKey("FkUpdatedBy")]
    [InverseProperty(nameof(Users.User.PointsOfCareFkUpdatedByNavigations ))]
    public virtual Users.User FkUpdatedByNavigation { get; set; }
    [ForeignKey("FkChannelId")]
    [InverseProperty("PointsOfCares")]
    public virtual Channels.Channel FkChannel { get; set; }
    [ForeignKey("FkRecordStateTypeId")]
    [InverseProperty("PointsOfCares")]
    public virtual RecordStateTypes.RecordStateType FkRecordStateType { get; set; }
    [InverseProperty("FkPointOfCare")]
    public virtual ICollection<Contact> Contacts { get; set; }
    [InverseProperty("FkPointOfCare")]
    public virtual ICollection<PointOfCareExternalSystem> PointOfCareExternalSystems { get; set; }
    [InverseProperty("FkPointOfCare")]
    public virtual ICollection<PointOfCareRefusal> PointOfCareRefusals { get; set; }
    [InverseProperty("FkPointOfCare")]
    public virtual ICollection<PointOfCareText> PointOfCareTexts { get; set; }
    /// <summary>
    /// These link rows are kept apart from FkOrganizationParent above, so nothing shown here makes
    /// them include the direct parent.
    /// </summary>
    [InverseProperty("FkPointOfCare")]
    public virtual ICollection<PointsOfCareOrganization> PointsOfCareOrganizations { get; set; }
    [InverseProperty("FkPointOfCare")]
    public virtual ICollection<Requirement> Requirements { get; set; }
    [InverseProperty("FkPointOfCare")]
    public virtual ICollection<ServicesPointsOfCare> ServicesPointsOfCares { get; set; }
}
