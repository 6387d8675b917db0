/*
 * Configures the parts of the Entity Framework Core model that the entity classes' data
 * annotations cannot settle by themselves. OnModelCreating gives every join, versioned and
 * external-system entity a composite primary key with HasKey. EF Core refuses a class that has
 * several [Key] attributes unless its key is set here, so a new entity with a multi-column key
 * needs its own HasKey line. The method then registers the five procedure and function result
 * types, so model building neither asks them for a key nor maps them to a table or view.
 */
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Profiles;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Entities.Users;
using Torsavex.CES.API.Core.Data.Functions;
using Torsavex.CES.API.Core.Data.Procedures;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Data;

/// <summary>
/// Model configuration that the entities' annotations cannot express: composite keys (in the
/// order of the [Key] properties) and the procedure/function result types, which have no key and
/// no table of their own and are read only through FromSqlRaw.
/// </summary>
public partial class Context
{
    /// <inheritdoc />
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Each channel, schedule and day triple can occur once. The member order of the anonymous
        // type sets the column order of the key.
        modelBuilder.Entity<ChannelsSchedulesDay>().HasKey(e => new { e.FkChannelId, e.FkScheduleId, e.FkDayId });

        // Every version of a versioned object is its own row, so the id alone is not unique. For
        // example, (7, 1) and (7, 2) are two versions of document 7, and each can hold different
        // data.
        modelBuilder.Entity<Document>().HasKey(e => new { e.PkDocumentId, e.PkDocumentVersion });
        // The external id only has to be unique within one document version, so the same external
        // id may appear again under another version or another document.
        modelBuilder.Entity<DocumentExternalSystem>().HasKey(e => new { e.FkDocumentId, e.FkDocumentVersion, e.PkDocumentExternalId });
        // Child and parent are both fixed to exact versions. Linking version 2 of a document to
        // version 5 of its parent is a different row from linking version 3 to that same parent
        // version.
        modelBuilder.Entity<DocumentsDocument>().HasKey(e => new { e.FkDocumentId, e.FkDocumentVersion, e.FkDocumentParentId, e.FkDocumentParentVersion });
        modelBuilder.Entity<DocumentsOrganization>().HasKey(e => new { e.FkDocumentId, e.FkDocumentVersion, e.FkOrganizationParentId, e.FkOrganizationParentVersion });
        modelBuilder.Entity<DocumentsService>().HasKey(e => new { e.FkDocumentId, e.FkDocumentVersion, e.FkServiceParentId, e.FkServiceParentVersion });

        modelBuilder.Entity<Location>().HasKey(e => new { e.PkLocationId, e.PkLocationVersion });
        modelBuilder.Entity<LocationExternalSystem>().HasKey(e => new { e.FkLocationId, e.FkLocationVersion, e.PkLocationExternalId });
        modelBuilder.Entity<LocationsOrganization>().HasKey(e => new { e.FkLocationId, e.FkLocationVersion, e.FkOrganizationParentId, e.FkOrganizationParentVersion });

        modelBuilder.Entity<Organization>().HasKey(e => new { e.PkOrganizationId, e.PkOrganizationVersion });
        modelBuilder.Entity<OrganizationExternalSystem>().HasKey(e => new { e.FkOrganizationId, e.FkOrganizationVersion, e.PkOrganizationExternalId });
        // Organization types have no version columns, so this two-column key allows each
        // combination of parent type and child type once.
        modelBuilder.Entity<OrganizationTypesChild>().HasKey(e => new { e.FkOrganizationTypeId, e.FkOrganizationChildrenTypeId });
        modelBuilder.Entity<OrganizationsOrganization>().HasKey(e => new { e.FkOrganizationId, e.FkOrganizationVersion, e.FkOrganizationParentId, e.FkOrganizationParentVersion });

        modelBuilder.Entity<PointsOfCare>().HasKey(e => new { e.PkPointOfCareId, e.PkPointOfCareVersion });
        modelBuilder.Entity<PointOfCareExternalSystem>().HasKey(e => new { e.FkPointOfCareId, e.FkPointOfCareVersion, e.PkPointOfCareExternalId });
        modelBuilder.Entity<PointsOfCareOrganization>().HasKey(e => new { e.FkPointOfCareId, e.FkPointOfCareVersion, e.FkOrganizationParentId, e.FkOrganizationParentVersion });

        modelBuilder.Entity<ProfilesPermission>().HasKey(e => new { e.FkProfileId, e.FkPermissionId });

        modelBuilder.Entity<Service>().HasKey(e => new { e.PkServiceId, e.PkServiceVersion });
        modelBuilder.Entity<ServiceExternalSystem>().HasKey(e => new { e.FkServiceId, e.FkServiceVersion, e.PkServiceExternalId });
        // ServiceSupport and ServiceVirtual use the same id and version pair as Service, so each
        // of these tables holds at most one row per service id and version.
        modelBuilder.Entity<ServiceSupport>().HasKey(e => new { e.PkServiceId, e.PkServiceVersion });
        modelBuilder.Entity<ServiceVirtual>().HasKey(e => new { e.PkServiceId, e.PkServiceVersion });
        modelBuilder.Entity<ServicesLegislation>().HasKey(e => new { e.FkServiceId, e.FkServiceVersion, e.FkLegislationId });
        modelBuilder.Entity<ServicesOrganization>().HasKey(e => new { e.FkServiceId, e.FkServiceVersion, e.FkOrganizationParentId, e.FkOrganizationParentVersion });
        // Exact versions on both sides: one service version linked to one point-of-care version.
        modelBuilder.Entity<ServicesPointsOfCare>().HasKey(e => new { e.FkServiceId, e.FkServiceVersion, e.FkPointOfCareId, e.FkPointOfCareVersion });
        modelBuilder.Entity<ServicesServiceRule>().HasKey(e => new { e.FkServiceId, e.FkServiceVersion, e.FkServiceRuleId });

        // OrganizationId is part of the key, so one user can hold the same profile in several
        // organizations, once per organization.
        modelBuilder.Entity<UsersProfile>().HasKey(e => new { e.FkUserId, e.FkProfileId, e.OrganizationId });

        // HasNoKey means EF Core does not track these rows and cannot save them. ToView(null)
        // leaves them unmapped, so migrations create nothing for them and every query has to
        // supply its own SQL.
        modelBuilder.Entity<SpTimerJob>().HasNoKey().ToView(null);
        modelBuilder.Entity<SpTreeView>().HasNoKey().ToView(null);
        modelBuilder.Entity<SpReport>().HasNoKey().ToView(null);
        modelBuilder.Entity<SpHierarchical>().HasNoKey().ToView(null);
        // FnSequence is set up the same way as the four procedure result types above it.
        modelBuilder.Entity<FnSequence>().HasNoKey().ToView(null);
    }
}
