/*
 * Builds a filtered, permission-restricted and sorted query of points of care and hands it to the
 * caller's paging model without running it. Search starts from records that are not deleted and
 * are active, then adds one Where clause for each search field that is filled in, applies the
 * permission predicate, and projects each row into a result model with texts in the user's
 * language. Because the query is only stored in QueryAsync, it runs, and its page is cut, wherever
 * that property is later read.
 */
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Reports;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.PointsOfCare
{
    /// <summary>
    /// PointOfCare service.
    /// </summary>
    public partial class PointOfCareService : IPointOfCareService
    {
        /// <summary>
        /// Gets collection of points of care id and name based on search parameters.
        /// </summary>
        /// <param name="model">Search parameters</param>
        /// <param name="paging">Page size and page index parameters.</param>
        /// <param name="sortBy">Sorting.</param>
        /// <param name="profiles">User profiles.</param>
        public async Task Search(PointOfCareSearchModel model, PagingModel<PointOfCareResultModel> paging, string sortBy, IEnumerable<ProfileModel> profiles)
        {
            // The two base filters always apply, so even a search for points of care whose
            // PointOfCareActive is false still needs the record-level Active flag set and Deleted
            // cleared.
            var query = pointOfCareRepository.Select()
                .Include(o => o.FkOrganizationParent)
                .Include(o => o.FkRecordStateType).ThenInclude(t => t.RecordStateTypeTexts)
                .Include(o => o.FkChannel).ThenInclude(x => x.FkChannelType).ThenInclude(t => t.ChannelTypeTexts)
                .Include(o => o.PointOfCareTexts)
                .Include(o => o.PointsOfCareOrganizations).ThenInclude(x => x.FkOrganizationParent).ThenInclude(t => t.OrganizationTexts)
                    .Where(x => !x.Deleted && x.Active)
                    .Where(x => x.PointOfCareActive == model.Active);

            if (!string.IsNullOrEmpty(model.Code))
            {
                // Code is matched as a substring: a search for "AB" becomes the pattern "%AB%" and
                // matches a code such as "XAB1".
                query = query.Where(o => EF.Functions.Like(o.Code, "%" + model.Code + "%"));
            }

            if (!string.IsNullOrEmpty(model.Abreviation))
            {
                // Only texts in the user's language are checked, so a point of care whose
                // abbreviation matches only in another language is left out.
                query = query.Where(o => o.PointOfCareTexts.Any(e => e.Language == model.UserIdentity.Language && 
                                                                     EF.Functions.Like(e.Abreviation,"%"+model.Abreviation+"%")));
            }

            if (!string.IsNullOrEmpty(model.Name))
            {
                // A name filter combined with the abbreviation filter above adds a separate Any,
                // so the two may be met by different text rows.
                query = query.Where(o => o.PointOfCareTexts.Any(e => e.Language == model.UserIdentity.Language &&
                                                                     EF.Functions.Like(e.Name,"%"+model.Name+"%")));
            }

            if (model.ChannelTypeIds != null && model.ChannelTypeIds.Any())
            {
                // When this filter is set, points of care with no channel are excluded; a null or
                // empty list leaves channels unfiltered.
                query = query.Where(o => o.FkChannel != null && model.ChannelTypeIds.Contains(o.FkChannel.FkChannelTypeId));
            }

            if (model.Organization != null)
            {
                // Id and Version are filtered independently, so giving only one of them narrows on
                // that value alone.
                if(model.Organization.Id != null)
                {
                    query = query.Where(d => d.FkOrganizationParentId == model.Organization.Id);
                }
                if (model.Organization.Version != null)
                {
                    query = query.Where(d => d.FkOrganizationParentVersion == model.Organization.Version);
                }
            }

            if (model.RecordStateIds != null && model.RecordStateIds.Any())
            {
                // A null or empty state list applies no state filter.
                query = query.Where(o => model.RecordStateIds.Contains(o.FkRecordStateTypeId));
            }

            // The permission predicate comes last and is built from the user's id and the given
            // profiles, so it only ever narrows the search results.
            query = query.Where(PermissionsHelper.HasPointOfCarePermission(model.UserIdentity.Id, profiles)).AsQueryable();

            // Each text field takes the first text in the user's language and yields null when
            // none exists. ChannelTypeId is null for points of care without a channel. The sortBy
            // string is passed directly to OrderBy, so its content decides the sort.
            paging.QueryAsync = query.Select(o => new PointOfCareResultModel()
            {
                PointOfCareId = o.PkPointOfCareId,
                PointOfCareVersion = o.PkPointOfCareVersion,
                PointOfCareApprovedVersion = o.ApprovedVersion,
                Code = o.Code,
                ChannelTypeId = o.FkChannel != null ? o.FkChannel.FkChannelTypeId : (int?)null,
                ChannelType = o.FkChannel != null && o.FkChannel.FkChannelType != null ?
                                o.FkChannel.FkChannelType.ChannelTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
                RecordStateTypeId = o.FkRecordStateTypeId,
                RecordStateType = o.FkRecordStateType != null ?
                                   o.FkRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
                Abreviation = o.PointOfCareTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Abreviation,
                Name = o.PointOfCareTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                OrganizationId = o.FkOrganizationParentId,
                OrganizationVersion = o.FkOrganizationParentVersion,
                Organization = o.FkOrganizationParent != null ?
                                o.FkOrganizationParent.OrganizationTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
                Active = o.PointOfCareActive
            }).OrderBy(sortBy);
        }
    }
}
