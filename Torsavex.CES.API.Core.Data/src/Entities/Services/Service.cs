/*
 * Maps one version of a service record to a database row, using EF Core data annotations for the
 * column names, keys and relationships. The row is identified by an id and version pair, and the
 * child entities in this namespace point back to it through that same pair. Plain nullable columns
 * hold foreign key values, and the matching navigation properties below resolve them to related
 * rows. The attributes carry the relationship rules, and there is no behaviour beyond property
 * defaults.
 */
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.EconomicActivities;
using Torsavex.CES.API.Core.Data.Entities.Events;
using Torsavex.CES.API.Core.Data.Entities.Legislations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Recipients;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Entities.Requirements;
using Torsavex.CES.API.Core.Data.Entities.RefusalTypes;
using Torsavex.CES.API.Core.Data.Entities.Users;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

/// <summary>
/// Each row is one version of a service, so a service with three versions has three rows that share
/// PkServiceId and differ in PkServiceVersion.
/// </summary>
[Table("Services")]
public class Service : ObjectBase
{
    /// <summary>
    /// This is one half of the two-part key. Dependents such as ServiceRefusal and
    /// ServicesLegislation hold both values and name them together as
    /// "FkServiceId,FkServiceVersion".
    /// </summary>
    [Key]
    [Column("PK_Service_Id")]
    public int PkServiceId { get; set; }

    [Key]
    [Column("PK_Service_Version")]
    public int PkServiceVersion { get; set; }

    /// <summary>
    /// The parent organization is also versioned, so its id and version are stored as a pair.
    /// FkOrganizationParent reads both, and leaving both null means the service has no parent.
    /// </summary>
    [Column("Fk_Organization_Parent_Id")]
    public int? FkOrganizationParentId { get; set; }

    [Column("Fk_Organization_Parent_Version")]
    public int? FkOrganizationParentVersion { get; set; }

    [Column("FK_Diagram_Attachment_Id")]
    public int? FkDiagramAttachmentId { get; set; }

    [Column("FK_Service_Type_Id")]
    public int? FkServiceTypeId { get; set; }

    [Column("FK_Service_Category_Id")]
    public int? FkServiceCategoryId { get; set; }

    [Column("FK_Service_Grouping_Id")]
    public int? FkServiceGroupingId { get; set; }

    [Column("FK_Life_Event_Id")]
    public int? FkLifeEventId { get; set; }

    [Column("FK_Business_Event_Id")]
    public int? FkBusinessEventId { get; set; }

    [Column("FK_Economic_Activity_Id")]
    public int? FkEconomicActivityId { get; set; }

    [Column("Import_Id")]
    public int? ImportId { get; set; }

    /// <summary>
    /// Processing time is split into seven separate nullable parts. Nothing here adds or normalizes
    /// them, so 90 minutes and 1 hour 30 minutes are two different stored forms, and any reader has
    /// to combine the parts itself.
    /// </summary>
    [Column("Processing_Time_Years")]
    public int? ProcessingTimeYears { get; set; }

    [Column("Processing_Time_Months")]
    public int? ProcessingTimeMonths { get; set; }

    [Column("Processing_Time_Days")]
    public int? ProcessingTimeDays { get; set; }

    [Column("Processing_Time_Hours")]
    public int? ProcessingTimeHours { get; set; }

    [Column("Processing_Time_Minutes")]
    public int? ProcessingTimeMinutes { get; set; }

    [Column("Processing_Time_Seconds")]
    public int? ProcessingTimeSeconds { get; set; }

    [Column("Processing_Time_Weeks")]
    public int? ProcessingTimeWeeks { get; set; }

    /// <summary>
    /// With no Column attribute this maps by convention to a column named Cost. It is free text,
    /// not a number, so no arithmetic can be done on it here.
    /// </summary>
    public string? Cost { get; set; }

    /// <summary>
    /// New instances start as active unless a caller sets false.
    /// </summary>
    [Column("Service_Active")]
    public bool ServiceActive { get; set; } = true;

    /// <summary>
    /// This is nullable, so it has three states: not set, true and false.
    /// </summary>
    [Column("Service_Internal")]
    public bool? ServiceInternal { get; set; }

    /// <summary>
    /// User has three collections of services: approved by, created by and updated by.
    /// InverseProperty names the collection that pairs with each navigation, because three
    /// references to the same type cannot be matched by convention.
    /// </summary>
    [ForeignKey("FkApprovedBy")]
    [InverseProperty("ServiceFkApprovedByNavigations")]
    public virtual User? FkApprovedByNavigation { get; set; }

    [ForeignKey("FkBusinessEventId")]
    [InverseProperty("Services")]
    public virtual BusinessEvent? FkBusinessEvent { get; set; }

    [ForeignKey("FkCreatedBy")]
    [InverseProperty("ServiceFkCreatedByNavigations")]
    public virtual User? FkCreatedByNavigation { get; set; }

    [ForeignKey("FkUpdatedBy")]
    [InverseProperty("ServiceFkUpdatedByNavigations")]
    public virtual User? FkUpdatedByNavigation { get; set; }

    [ForeignKey("FkDiagramAttachmentId")]
    [InverseProperty("Services")]
    public virtual Attachment? FkDiagramAttachment { get; set; }

    [ForeignKey("FkEconomicActivityId")]
    [InverseProperty("Services")]
    public virtual EconomicActivity? FkEconomicActivity { get; set; }

    [ForeignKey("FkLifeEventId")]
    [InverseProperty("Services")]
    public virtual LifeEvent? FkLifeEvent { get; set; }

    /// <summary>
    /// This composite foreign key is written as comma-separated property names, and their order has
    /// to follow the order of Organization's key parts.
    /// </summary>
    [ForeignKey("FkOrganizationParentId,FkOrganizationParentVersion")]
    [InverseProperty("Services")]
    public virtual Organization? FkOrganizationParent { get; set; }

    [ForeignKey("FkRecordStateTypeId")]
    [InverseProperty("Services")]
    public virtual RecordStateType? FkRecordStateType { get; set; }

    [ForeignKey("FkServiceCategoryId")]
    [InverseProperty("Services")]
    public virtual ServiceCategory? FkServiceCategory { get; set; }

    [ForeignKey("FkServiceGroupingId")]
    [InverseProperty("Services")]
    public virtual ServiceGrouping? FkServiceGrouping { get; set; }

    [ForeignKey("FkServiceTypeId")]
    [InverseProperty("Services")]
    public virtual ServiceType? FkServiceType { get; set; }

    /// <summary>
    /// ServiceSupport and ServiceVirtual each point back here through PkService, which makes each a
    /// one-to-one dependent with at most one instance per service version.
    /// </summary>
    [InverseProperty("PkService")]
    public virtual ServiceSupport? ServiceSupport { get; set; }

    [InverseProperty("PkService")]
    public virtual ServiceVirtual? ServiceVirtual { get; set; }

    /// <summary>
    /// Each collection starts as an empty HashSet, so code can add to a new Service without a null
    /// check. These collections only hold rows from the database once they are loaded, for example
    /// with Include.
    /// </summary>
    [InverseProperty("FkServiceParent")]
    public virtual ICollection<Document> Documents { get; set; } = new HashSet<Document>();

    [InverseProperty("FkServiceParent")]
    public virtual ICollection<DocumentsService> DocumentsServices { get; set; } = new HashSet<DocumentsService>();

    [InverseProperty("FkService")]
    public virtual ICollection<Recipient> Recipients { get; set; } = new HashSet<Recipient>();

    [InverseProperty("FkService")]
    public virtual ICollection<Requirement> Requirements { get; set; } = new HashSet<Requirement>();

    [InverseProperty("FkService")]
    public virtual ICollection<ServiceExternalRequirement> ServiceExternalRequirements { get; set; } = new HashSet<ServiceExternalRequirement>();

    [InverseProperty("FkService")]
    public virtual ICollection<ServiceExternalSystem> ServiceExternalSystems { get; set; } = new HashSet<ServiceExternalSystem>();

    [InverseProperty("FkService")]
    public virtual ICollection<ServiceRefusal> ServiceRefusals { get; set; } = new HashSet<ServiceRefusal>();

    [InverseProperty("FkService")]
    public virtual ICollection<ServiceRelated> ServiceRelateds { get; set; } = new HashSet<ServiceRelated>();

    [InverseProperty("FkService")]
    public virtual ICollection<ServiceText> ServiceTexts { get; set; } = new HashSet<ServiceText>();

    [InverseProperty("FkService")]
    public virtual ICollection<ServicesLegislation> ServicesLegislations { get; set; } = new HashSet<ServicesLegislation>();

    [InverseProperty("FkService")]
    public virtual ICollection<ServicesOrganization> ServicesOrganizations { get; set; } = new HashSet<ServicesOrganization>();

    [InverseProperty("FkService")]
    public virtual ICollection<ServicesPointsOfCare> ServicesPointsOfCares { get; set; } = new HashSet<ServicesPointsOfCare>();

    [InverseProperty("FkService")]
    public virtual ICollection<ServicesServiceRule> ServicesServiceRules { get; set; } = new HashSet<ServicesServiceRule>();
}
