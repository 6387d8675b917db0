using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Entities.Auth;
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Entities.CheckLists;
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Entities.Costs;
using Torsavex.CES.API.Core.Data.Entities.Divisions;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.EconomicActivities;
using Torsavex.CES.API.Core.Data.Entities.Events;
using Torsavex.CES.API.Core.Data.Entities.ImportStatus;
using Torsavex.CES.API.Core.Data.Entities.Legislations;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Notifications;
using Torsavex.CES.API.Core.Data.Entities.Objects;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Parameters;
using Torsavex.CES.API.Core.Data.Entities.Permissions;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Profiles;
using Torsavex.CES.API.Core.Data.Entities.Recipients;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Entities.RefusalTypes;
using Torsavex.CES.API.Core.Data.Entities.Reports;
using Torsavex.CES.API.Core.Data.Entities.Requirements;
using Torsavex.CES.API.Core.Data.Entities.ResultTypes;
using Torsavex.CES.API.Core.Data.Entities.Schedules;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Functions;
using Torsavex.CES.API.Core.Data.Misc;
using Torsavex.CES.API.Core.Data.Procedures;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Torsavex.CES.API.Core.Data;

#region

#pragma warning disable 1591
#if EXCLUDE_CODEGEN
[ExcludeFromCodeCoverage]
#endif

#endregion

/// <inheritdoc cref="Microsoft.EntityFrameworkCore.DbContext" />
public partial class Context : DbContext
{
    #region Constructors and Destructors

    /// <summary>
    ///     Initializes a new instance of the <see cref="Context" /> class.
    /// </summary>
    public Context()
    { }

    /// <inheritdoc />
    public Context(DbContextOptions<Context> options)
        : base(options)
    { }

    #endregion

    #region Public Properties


    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Address> Addresses { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Attachment> Attachments { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<AuthClient> AuthClients { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<BusinessEvent> BusinessEvents { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<BusinessEventText> BusinessEventTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Channel> Channels { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ChannelType> ChannelTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ChannelTypeText> ChannelTypeTexts { get; set; }
    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ChannelsSchedulesDay> ChannelsSchedulesDays { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<CheckList> CheckLists { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<CheckListText> CheckListTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Contact> Contacts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ContactScope> ContactScopes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ContactScopeText> ContactScopeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ContactType> ContactTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ContactTypeText> ContactTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Cost> Costs { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Day> Days { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Division> Divisions { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<DivisionType> DivisionTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<DivisionTypeText> DivisionTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Document> Documents { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<DocumentExternalSystem> DocumentExternalSystems { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<DocumentRefusal> DocumentRefusals { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<DocumentText> DocumentTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<DocumentType> DocumentTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<DocumentTypeText> DocumentTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<DocumentsDocument> DocumentsDocuments { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<DocumentsOrganization> DocumentsOrganizations { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<DocumentsService> DocumentsServices { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<EconomicActivity> EconomicActivities { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<EconomicActivityText> EconomicActivityTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Holiday> Holidays { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<HolidayText> HolidayTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ImportStatus> ImportStatus { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Legislation> Legislations { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<LegislationText> LegislationTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<LifeEvent> LifeEvents { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<LifeEventText> LifeEventTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Location> Locations { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<LocationExternalSystem> LocationExternalSystems { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<LocationRefusal> LocationRefusals { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<LocationText> LocationTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<LocationType> LocationTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<LocationTypeText> LocationTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<LocationsOrganization> LocationsOrganizations { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Notification> Notifications { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<NotificationUser> NotificationUsers { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ObjectType> ObjectTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ObjectTypeText> ObjectTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Organization> Organizations { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<OrganizationExternalSystem> OrganizationExternalSystems { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<OrganizationRefusal> OrganizationRefusals { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<OrganizationRelated> OrganizationRelateds { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<OrganizationRelatedType> OrganizationRelatedTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<OrganizationRelatedTypeText> OrganizationRelatedTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<OrganizationText> OrganizationTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<OrganizationType> OrganizationTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<OrganizationTypeText> OrganizationTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<OrganizationTypesChild> OrganizationTypesChildren { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<OrganizationsOrganization> OrganizationsOrganizations { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Parameter> Parameters { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ParametersText> ParametersTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Permission> Permissions { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<PermissionText> PermissionTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<PointOfCareExternalSystem> PointOfCareExternalSystems { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<PointOfCareRefusal> PointOfCareRefusals { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<PointOfCareText> PointOfCareTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<PointsOfCare> PointsOfCares { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<PointsOfCareOrganization> PointsOfCareOrganizations { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Profile> Profiles { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ProfilesPermission> ProfilesPermissions { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Recipient> Recipients { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<RecipientType> RecipientTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<RecipientTypeText> RecipientTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<RecordStateType> RecordStateTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<RecordStateTypeText> RecordStateTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<RefusalType> RefusalTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<RefusalTypeText> RefusalTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Report> Reports { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Requirement> Requirements { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<RequirementText> RequirementTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ResultType> ResultTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ResultTypeText> ResultTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<RoundType> RoundTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Schedule> Schedules { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<Service> Services { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceCategory> ServiceCategories { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceCategoryText> ServiceCategoryTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceExternalRequirement> ServiceExternalRequirements { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceExternalSystem> ServiceExternalSystems { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceGrouping> ServiceGroupings { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceGroupingText> ServiceGroupingTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceRefusal> ServiceRefusals { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceRelated> ServiceRelateds { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceRelatedType> ServiceRelatedTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceRelatedTypeText> ServiceRelatedTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceRule> ServiceRules { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceRuleText> ServiceRuleTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceSupport> ServiceSupports { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceText> ServiceTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceType> ServiceTypes { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceTypeText> ServiceTypeTexts { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServiceVirtual> ServiceVirtuals { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServicesLegislation> ServicesLegislations { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServicesOrganization> ServicesOrganizations { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServicesPointsOfCare> ServicesPointsOfCares { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<ServicesServiceRule> ServicesServiceRules { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<User> Users { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<UsersProfile> UsersProfiles { get; set; }

    #region SP

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<SpTimerJob> LockTimerJobs { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<SpTreeView> TreeViews { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<SpReport> SpReports { get; set; }

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<SpHierarchical> SpHierarchicals { get; set; }

    #endregion SP

    #region FN

    /// <summary>
    ///     Gets or sets the entities.
    /// </summary>
    public virtual DbSet<FnSequence> Sequences { get; set; }

    #endregion FN

    #endregion

    #region Protected Methods

    /// <inheritdoc />
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        if (!optionsBuilder.IsConfigured)
        {
            var serverVersion = ServerVersion.AutoDetect(DataSettings.ConnectionString);

            optionsBuilder.UseMySql(DataSettings.ConnectionString, serverVersion);
        }
    }
    #endregion
}
#pragma warning restore 1591
