/*
 * Builds a filtered, permission-restricted and localized query of organizations for a settings
 * list, and hands it to the caller's paging object instead of running it here. Search-model fields
 * each add an optional filter, permissions are applied last, and rows are projected to result
 * models with texts in the user's language, then ordered by the sort string.
 */
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Data.Entities;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Domain.Exceptions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Organizations.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Torsavex.CES.API.Core.Services.Organizations
{
    public partial class OrganizationService : IOrganizationService
    {
        #region LIST

        /// <summary>
        /// The result is delivered through paging.QueryAsync, so the caller's paging object must
        /// execute the query; profiles feeds only the permission filter.
        /// </summary>
        public async Task GetSettingsAsync(PagingModel<OrganizationResultModel> paging, OrganizationSearchModel model, IEnumerable<ProfileModel> profiles, string sortBy)
    {

            // Base filter keeps only rows that are not deleted and have Active set, and then
            // matches OrganizationActive exactly to model.Active.
            var query = organizationRepository
                .Select()
                .Include(x => x.FkOrganizationParent)
                .Include(x => x.OrganizationsOrganizationFkOrganizations)
                    .ThenInclude(x => x.FkOrganizationParent)
                        .ThenInclude(x => x.OrganizationTexts)
                .Include(x => x.FkRecordStateType).ThenInclude (x=> x.RecordStateTypeTexts)
                .Include(x => x.FkOrganizationType).ThenInclude(x=> x.OrganizationTypeTexts)
                .Include(x => x.OrganizationTexts)
                .Where(x => !x.Deleted && x.Active)
                .Where(x => x.OrganizationActive == model.Active)
                ;
                

            // Substring match: a code "AB" matches "XAB1", because the value is wrapped in % on
            // both sides.
            if (!string.IsNullOrEmpty(model.Code))
                query = query.Where(e => EF.Functions.Like(e.Code, $"%{model.Code}%"));

            // Name matches only against text rows in the user's language, so a name that exists
            // only in another language is not found.
            if (!string.IsNullOrEmpty(model.Name))
                query = query.Where(o => o.OrganizationTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, $"%{model.Name}%")));

            if (!string.IsNullOrEmpty(model.Abreviation))
                query = query.Where(o => o.OrganizationTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Abreviation, $"%{model.Abreviation}%")));

            // A null or empty type list means no type filter; otherwise the type must be one of
            // the listed ids.
            if (model.OrganizationTypeIds != null && model.OrganizationTypeIds.Any())
                query = query.Where(e => model.OrganizationTypeIds.Contains(e.FkOrganizationTypeId));

            if (model.ParentOrganization != null)
            {
                // Parent id and version filter independently, so a version alone matches that
                // version under any parent.
                if (model.ParentOrganization.Id.HasValue)
                    query = query.Where(d => d.FkOrganizationParentId == model.ParentOrganization.Id);

                if (model.ParentOrganization.Version.HasValue)
                    query = query.Where(d => d.FkOrganizationParentVersion == model.ParentOrganization.Version);
            }

            // Same rule as the type ids: an empty or null list leaves record states unfiltered.
            if (model.RecordStateTypeIds != null && model.RecordStateTypeIds.Any())
                query = query.Where(e => model.RecordStateTypeIds.Contains(e.FkRecordStateTypeId));


            // The permission expression is added after all search filters and combines with them
            // as AND, narrowing results to what the user's profiles allow.
            query = query.Where(PermissionsHelper.HasOrganizationPermission(model.UserIdentity.Id, profiles));

            // Each localized field takes the first text in the user's language; related entities
            // that are absent give null through the explicit null checks.
            paging.QueryAsync = query.AsQueryable().Select(o => new OrganizationResultModel
            {
                OrganizationId = o.PkOrganizationId,
                OrganizationVersion = o.PkOrganizationVersion,
                OrganizationApprovedVersion = o.ApprovedVersion,
                Code = o.Code,
                OrganizationTypeId = o.FkOrganizationTypeId,
                OrganizationType = o.FkOrganizationType == null ? null : o.FkOrganizationType.OrganizationTypeTexts.Where(t => t.Language == model.UserIdentity.Language).FirstOrDefault().Name,
                RecordStateTypeId = (int?)o.FkRecordStateTypeId,
                RecordStateType = o.FkRecordStateType == null ? null : o.FkRecordStateType.RecordStateTypeTexts.Where(t => t.Language == model.UserIdentity.Language).FirstOrDefault().Name,
                Name = o.OrganizationTexts.Where(t => t.Language == model.UserIdentity.Language).FirstOrDefault().Name,
                Abreviation = o.OrganizationTexts.Where(t => t.Language == model.UserIdentity.Language).FirstOrDefault().Abreviation,
                OrganizationParentId = o.FkOrganizationParentId,
                OrganizationParentVersion = o.FkOrganizationParentVersion,
                OrganizationParent = o.FkOrganizationParent == null ? null : o.FkOrganizationParent.OrganizationTexts.Where(t => t.Language == model.UserIdentity.Language).FirstOrDefault().Name,
                Active = o.OrganizationActive,
            })
                 .OrderBy(sortBy);
        }
        #endregion
    }
}
