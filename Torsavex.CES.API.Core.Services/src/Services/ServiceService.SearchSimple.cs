/*
 * Builds a deferred, sortable service search. It starts from services that are not deleted and are
 * flagged Active, with their type, category, event, record state, organization and text data
 * included. It then narrows them by whichever criteria in the search model are filled in, and
 * restricts them to rows the caller's profiles permit. The result is projected into result models
 * whose display texts are in the user's language, ordered by the sortBy string, and assigned to
 * the paging object's QueryAsync for the caller to run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Data.Entities.Events;
using Torsavex.CES.API.Core.Data.Interfaces;
using Torsavex.CES.API.Core.Data.Entities.Requirements;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Entities.Users;

using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Permissions;
using Torsavex.CES.API.Core.Domain.Models.Users;

namespace Torsavex.CES.API.Core.Services.Services
{
    public partial class ServiceService : IServiceService
    {

        /// <summary>
        /// Returns no data directly; the output is paging.QueryAsync. model.UserIdentity must be
        /// set, because its Language and Id are read by the text filters, the permission filter and
        /// the projection.
        /// </summary>
        public async Task SearchSimpleAsync(ServiceSearchModel model, PagingModel<ServiceResultModel> paging, IEnumerable<ProfileModel> profiles, string sortBy)
        {
            // Besides excluding deleted and inactive rows, ServiceActive must equal model.Active
            // exactly, so one search returns either active or inactive services, never both.
            var queryResult = serviceRepository.Select()
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.FkRecordStateType).ThenInclude(x => x.RecordStateTypeTexts)
                .Include(x => x.FkServiceType).ThenInclude(x => x.ServiceTypeTexts)
                .Include(x => x.FkServiceCategory).ThenInclude(x => x.ServiceCategoryTexts)
                .Include(x => x.FkBusinessEvent).ThenInclude(x => x.BusinessEventTexts)
                .Include(x => x.FkLifeEvent).ThenInclude(x => x.LifeEventTexts)
                .Include(x => x.ServicesOrganizations).ThenInclude(x => x.FkOrganizationParent).ThenInclude(x => x.OrganizationTexts)
                .Include(x => x.ServiceTexts)
                .Where(x => !x.Deleted && x.Active)
                .Where(x => x.ServiceActive == model.Active);

            if (!string.IsNullOrEmpty(model.Code))
            {
                // Substring match: a Code of "AB" becomes the pattern "%AB%" and matches a stored
                // code such as "XABY".
                queryResult = queryResult.Where(x => EF.Functions.Like(x.Code, $"%{model.Code}%"));
            }

            if (!string.IsNullOrEmpty(model.Name))
            {
                // Only texts in the user's language are searched, so a service whose name matches
                // only in another language is excluded.
                queryResult = queryResult.Where(x => x.ServiceTexts.Any(x => x.Language == model.UserIdentity.Language && EF.Functions.Like(x.Name, $"%{model.Name}%")));
            }

            if (!string.IsNullOrEmpty(model.Abreviation))
            {
                // Uses the same rule as the name filter: a substring match against abbreviation
                // texts in the user's language only.
                queryResult = queryResult.Where(x => x.ServiceTexts.Any(x => x.Language == model.UserIdentity.Language && EF.Functions.Like(x.Abreviation, $"%{model.Abreviation}%")));
            }

            // Each id-list filter treats null and empty alike as no filter. A non-empty list keeps
            // rows whose foreign key is in it. All filters that apply are combined with AND.
            if (model.ServiceTypeIds != null && model.ServiceTypeIds.Any())
            {
                queryResult = queryResult.Where(x => model.ServiceTypeIds.Contains(x.FkServiceTypeId));
            }

            if (model.ServiceCategoryIds != null && model.ServiceCategoryIds.Any())
            {
                queryResult = queryResult.Where(x => model.ServiceCategoryIds.Contains(x.FkServiceCategoryId));
            }

            if (model.BusinessEventIds != null && model.BusinessEventIds.Any())
            {
                queryResult = queryResult.Where(x => model.BusinessEventIds.Contains(x.FkBusinessEventId));
            }

            if (model.LifeEventIds != null && model.LifeEventIds.Any())
            {
                queryResult = queryResult.Where(x => model.LifeEventIds.Contains(x.FkLifeEventId));
            }

            if (model.RecordStateIds != null && model.RecordStateIds.Any())
            {
                queryResult = queryResult.Where(x => model.RecordStateIds.Contains(x.FkRecordStateTypeId));
            }

            if (model.Organization != null)
            {
                if (model.Organization.Id.HasValue)
                {
                    // Id and version are checked independently, so a version given without an id
                    // matches that version under any parent organization.
                    queryResult = queryResult.Where(x => x.FkOrganizationParentId == model.Organization.Id);
                }

                if (model.Organization.Version.HasValue)
                {
                    queryResult = queryResult.Where(x => x.FkOrganizationParentVersion == model.Organization.Version);
                }
            }

            // The permission predicate from PermissionsHelper is added after all search criteria,
            // so it narrows every search whatever filters were given.
            queryResult = queryResult.Where(PermissionsHelper.HasServicePermission(model.UserIdentity.Id, profiles));

            // Each display text is the first text in the user's language, or null if none exists.
            // When the category has a parent, ServiceCategory takes the parent's name and
            // ServiceSubCategory the category's own. For example, "Permits" under "Construction"
            // yields Construction / Permits. With no parent, ServiceCategory is the category's own
            // name and ServiceSubCategory is null. Business and life events show their level-1
            // texts.
            paging.QueryAsync = queryResult.AsQueryable().Select(x => new ServiceResultModel()
            {
                ServiceId = x.PkServiceId,
                ServiceVersion = x.PkServiceVersion,
                ServiceApprovedVersion = x.ApprovedVersion,
                Code = x.Code,
                ServiceTypeId = x.FkServiceTypeId,
                ServiceType = x.FkServiceType != null ? x.FkServiceType.ServiceTypeTexts.Where(t => t.Language == model.UserIdentity.Language).Select(x => x.Name).FirstOrDefault() : null,
                ServiceCategoryId = x.FkServiceCategoryId,
                ServiceCategory = x.FkServiceCategory != null ? (x.FkServiceCategory.FkServiceCategoryParent != null ? x.FkServiceCategory.FkServiceCategoryParent.ServiceCategoryTexts.Where(t => t.Language == model.UserIdentity.Language).Select(x => x.Name).FirstOrDefault() : x.FkServiceCategory.ServiceCategoryTexts.Where(t => t.Language == model.UserIdentity.Language).Select(x => x.Name).FirstOrDefault()) : null,
                ServiceSubCategory = x.FkServiceCategory.FkServiceCategoryParent != null ? x.FkServiceCategory.ServiceCategoryTexts.Where(t => t.Language == model.UserIdentity.Language).Select(x => x.Name).FirstOrDefault() : null,
                BusinessEventId = x.FkBusinessEventId,
                BusinessEvent = x.FkBusinessEvent != null ? x.FkBusinessEvent.BusinessEventTexts.Where(t => t.Language == model.UserIdentity.Language).Select(x => x.BusinessEventLevel1).FirstOrDefault() : null,
                LifeEventId = x.FkLifeEventId,
                LifeEvent = x.FkLifeEvent != null ? x.FkLifeEvent.LifeEventTexts.Where(t => t.Language == model.UserIdentity.Language).Select(x => x.LifeEventLevel1).FirstOrDefault() : null,
                RecordStateTypeId = x.FkRecordStateTypeId,
                RecordStateType = x.FkRecordStateType != null ? x.FkRecordStateType.RecordStateTypeTexts.Where(t => t.Language == model.UserIdentity.Language).Select(x => x.Name).FirstOrDefault() : null,
                Name = x.ServiceTexts.Where(t => t.Language == model.UserIdentity.Language).Select(x => x.Name).FirstOrDefault(),
                Abreviation = x.ServiceTexts.Where(t => t.Language == model.UserIdentity.Language).Select(x => x.Abreviation).FirstOrDefault(),
                OrganizationId = x.FkOrganizationParentId,
                OrganizationVersion = x.FkOrganizationParentVersion,
                Organization = x.FkOrganizationParent != null ? x.FkOrganizationParent.OrganizationTexts.Where(t => t.Language == model.UserIdentity.Language).Select(x => x.Name).FirstOrDefault() : null,
                Active = x.ServiceActive
            }).OrderBy(sortBy);
        }

    }
}
