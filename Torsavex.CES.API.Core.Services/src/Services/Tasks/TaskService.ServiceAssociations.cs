/*
 * Builds a filtered, permission-checked and sorted query of service-to-point-of-care associations
 * for task screens, without running it. The query starts from all associations whose record state
 * is in statesFilter and is narrowed by the optional organization and state filters in the search
 * model, then by the user's permissions. It is then projected into result rows with names in the
 * user's language. The sorted query is handed back through the paging object, so fetching and
 * paging happen later, in whatever code reads paging.QueryAsync.
 */
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Tasks;
using Torsavex.CES.API.Core.Services.Interfaces.Tasks;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Services.Tasks
{
    public partial class TaskService : ITaskService
    {
        #region Associations

        /// <summary>
        /// Returns no value; its only output is the query it stores on paging. Every filter is
        /// added to one IQueryable and is applied together when that query is run.
        /// </summary>
        public async Task GetServiceTaskAssociations(TaskSearchAssociationModel model, IEnumerable<ProfileModel> profiles, string sortBy, PagingModel<TaskAssociationResultModel> paging)
        {
            var associations = Enumerable.Empty<ServicesPointsOfCare>().AsQueryable();

            // Base set: every association whose own record state id is in statesFilter. Each later
            // Where narrows this set further and never widens it.
            associations = this.servicesPointsOfCareRepository.Select()
                                   .Include(x => x.FkService)
                                       .ThenInclude(x => x.ServiceTexts)
                                   .Include(x => x.FkService)
                                       .ThenInclude(x => x.FkOrganizationParent)
                                           .ThenInclude(x => x.OrganizationTexts)
                                   .Include(x => x.FkPointOfCare)
                                       .ThenInclude(x => x.PointOfCareTexts)
                                   .Include(x => x.FkPointOfCare)
                                       .ThenInclude(x => x.FkOrganizationParent)
                                           .ThenInclude(x => x.OrganizationTexts)
                                   .Include(x => x.FkRecordStateType)
                                       .ThenInclude(x => x.RecordStateTypeTexts)
                                   .Include(x => x.FkExternalRecordStateType)
                                       .ThenInclude(x => x.RecordStateTypeTexts)
                                   .Include(x => x.FkCreatedByNavigation)
                                   .Include(x => x.FkUpdatedByNavigation)
                                   .Where(o => statesFilter.Contains(o.FkRecordStateTypeId));

            // A null ServiceOrganization means no filter on the service's owning organization.
            if (model.ServiceOrganization != null)
            {
                // Both Id and Version must match. For example, organization Id 5, Version 2 keeps
                // services whose parent is 5 at version 2 and drops those parented by 5 at version
                // 1.
                associations = associations.Where(d => d.FkService.FkOrganizationParentId == model.ServiceOrganization.Id && d.FkService.FkOrganizationParentVersion == model.ServiceOrganization.Version);
            }

            if (model.PointOfCareOrganization != null)
            {
                // Same Id-plus-Version match as the service filter, applied to the organization
                // that owns the point of care.
                associations = associations.Where(d => d.FkPointOfCare.FkOrganizationParentId == model.PointOfCareOrganization.Id && d.FkPointOfCare.FkOrganizationParentVersion == model.PointOfCareOrganization.Version);
            }

            // A null or empty list adds no filter. Otherwise only states that are both in
            // statesFilter and in this list survive, because the two Where clauses combine.
            if (model.RecordStateTypeIds != null && model.RecordStateTypeIds.Any())
            {
                associations = associations.Where(o => model.RecordStateTypeIds.Contains(o.FkRecordStateTypeId));
            }

            // Applies the permission predicate for the requesting user's id and the given
            // profiles. Rows the user may not see are removed before projection.
            associations = associations.Where(PermissionsHelper.HasServicesPointsOfCarePermission(((UserRequester)model).UserIdentity.Id, profiles));

            // Each text name comes from the first text row in the requester's language. UpdatedBy
            // shows the updater's display name and falls back to the creator's when no updater is
            // set.
            var q = associations.Select(o => new TaskAssociationResultModel
            {
                Service = new IdVersion() { Id = o.FkServiceId, Version = o.FkServiceVersion },
                ServiceName = o.FkService.ServiceTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                ServiceOrganization = new IdVersion() { Id = o.FkService.FkOrganizationParentId, Version = o.FkService.FkOrganizationParentVersion },
                ServiceOrganizationName = o.FkService.FkOrganizationParent.OrganizationTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                ServiceRecordStateTypeId = o.FkRecordStateTypeId,
                ServiceRecordStateType = o.FkRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                PointOfCare = new IdVersion() { Id = o.FkPointOfCareId, Version = o.FkPointOfCareVersion },
                PointOfCareName = o.FkPointOfCare.PointOfCareTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                PointOfCareOrganization = new IdVersion() { Id = o.FkPointOfCare.FkOrganizationParentId, Version = o.FkPointOfCare.FkOrganizationParentVersion },
                PointOfCareOrganizationName = o.FkPointOfCare.FkOrganizationParent.OrganizationTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                PointOfCareRecordStateTypeId = (int)o.FkExternalRecordStateTypeId,
                PointOfCareRecordStateType = o.FkExternalRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                UpdatedBy = o.FkUpdatedByNavigation != null ? o.FkUpdatedByNavigation.DisplayName : o.FkCreatedByNavigation.DisplayName
            });

            // Sorting follows the sortBy string.
            paging.QueryAsync = q.AsQueryable().OrderBy(sortBy);
            // The result is delivered only through paging.QueryAsync, which holds the unexecuted
            // sorted query, so callers read the page from paging.
        }

        #endregion
    }
}
