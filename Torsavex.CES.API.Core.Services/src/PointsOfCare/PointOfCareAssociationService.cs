/*
 * Manages the links between services and points of care: a paged search of one point of care's
 * links, adding and removing a link, and approving or refusing it. Add and Remove load the point
 * of care with its link collection and save the whole parent through the point-of-care repository.
 * Search and Approve work on the link repository directly. Search and Approve first fetch the
 * caller's profiles from CacheManager, and those profiles drive the permission checks. Each new
 * link starts Submitted on both its service side and its point-of-care side, and Approve settles
 * only the sides the caller holds permission for.
 */
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Extensions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare.PointOfCareAssociation;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.PointsOfCare;

public class PointOfCareAssociationService : IPointOfCareAssociationService
{
    private readonly IPointOfCareRepository pointsOfCareRepository;
    private readonly IServiceRepository serviceRepository;
    private readonly IServicesPointsOfCareRepository servicesPointsOfCareRepository;

    public PointOfCareAssociationService(
        IPointOfCareRepository pointsOfCareRepository,
        IServiceRepository serviceRepository,
        IServicesPointsOfCareRepository servicesPointsOfCareRepository)
    {
        this.pointsOfCareRepository = pointsOfCareRepository;
        this.serviceRepository = serviceRepository;
        this.servicesPointsOfCareRepository = servicesPointsOfCareRepository;
    }

    public async Task<GenericApiResponse> SearchAsync(PointOfCareAssociationSearchModel model)
    {
        // The profile cache key is the user id followed directly by the username, with no
        // separator, so id 42 and username "ann" give "42ann". Any code other than Ok from the
        // cache is reported as UserProfileGetFailed.
        var (code, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
        if (code != ErrorCodes.Ok)
            return new GenericApiResponse(ErrorCodes.UserProfileGetFailed);

        var poc = await pointsOfCareRepository.Get()
            .FirstOrDefaultAsync(x => x.PkPointOfCareId == model.PointOfCareId && x.PkPointOfCareVersion == model.PointOfCareVersion);
        // A missing point of care and one the caller has no permission for both return
        // PointOfCareNotFound, so the caller cannot tell the two cases apart.
        if (poc == null || !PermissionsHelper.HasPointOfCarePermission(poc, model.UserIdentity.Id, profiles))
            return new GenericApiResponse(ErrorCodes.PointOfCareNotFound);

        var sortBy = model.SortBy;
        // The sort key goes to the string-based OrderBy below, so it has to name a property of
        // PointOfCareAssociationResultModel. ServiceName is used when none is given.
        if (string.IsNullOrEmpty(model.SortBy))
            sortBy = "ServiceName";

        // The delegate only builds the query and assigns it to paging.QueryAsync. The PagingModel,
        // built from the requested page number and size, is what the response returns as Data.
        var paging = new PagingModel<PointOfCareAssociationResultModel>(model.PageNumber, model.PageSize);
        await paging.ExecuteAsync(async () =>
        {
            // Points of care are keyed by id plus version, so the filter matches both parts of the
            // key.
            var query = servicesPointsOfCareRepository.Select()
                .Include(x => x.FkService)
                    .ThenInclude(x => x.ServiceTexts)
                .Include(x => x.FkService)
                    .ThenInclude(x => x.FkServiceType)
                    .ThenInclude(x => x.ServiceTypeTexts)
                .Include(x => x.FkService)
                    .ThenInclude(x => x.ServicesOrganizations)
                    .ThenInclude(x => x.FkOrganizationParent)
                    .ThenInclude(x => x.OrganizationTexts)
                .Include(x => x.FkRecordStateType)
                    .ThenInclude(x => x.RecordStateTypeTexts)
                .Include(x => x.FkExternalRecordStateType)
                    .ThenInclude(x => x.RecordStateTypeTexts)
                .Include(x => x.FkPointOfCare)
                .Where(x => x.FkPointOfCareId == model.PointOfCareId && x.FkPointOfCareVersion == model.PointOfCareVersion);

            // A null or empty list of state ids leaves the query unfiltered by state.
            if (model.RecordStateTypeIds != null && model.RecordStateTypeIds.Any())
            {
                query = query.Where(o => model.RecordStateTypeIds.Contains(o.FkRecordStateTypeId));
            }

            // External is true when the point of care's parent organization differs from the
            // service's parent organization. Every text field takes the first text row in the
            // caller's language. FkRecordStateType is the service-side decision and
            // FkExternalRecordStateType is the point-of-care-side decision, which matches the
            // fields Approve sets.
            paging.QueryAsync = query
                .Select(o => new PointOfCareAssociationResultModel
                {
                    PointOfCareId = o.FkPointOfCareId,
                    PointOfCareVersion = o.FkPointOfCareVersion,
                    ServiceId = o.FkServiceId,
                    ServiceVersion = o.FkServiceVersion,
                    External = o.FkPointOfCare.FkOrganizationParent.PkOrganizationId != o.FkService.FkOrganizationParent.PkOrganizationId,
                    ServiceCode = o.FkService.Code,
                    ServiceTypeId = o.FkService.FkServiceTypeId,
                    ServiceType = o.FkService.FkServiceType != null ? o.FkService.FkServiceType.ServiceTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
                    ServiceName = o.FkService.ServiceTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                    ServiceAbreviation = o.FkService.ServiceTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Abreviation,
                    ServiceOrganizationId = o.FkService.FkOrganizationParentId,
                    ServiceOrganizationVersion = o.FkService.FkOrganizationParentVersion,
                    ServiceOrganization = o.FkService.FkOrganizationParent != null ? o.FkService.FkOrganizationParent.OrganizationTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
                    ServiceRecordStateTypeId = o.FkRecordStateTypeId,
                    ServiceRecordStateType = o.FkRecordStateType != null ? o.FkRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
                    PointOfCareRecordStateTypeId = o.FkExternalRecordStateTypeId,
                    PointOfCareRecordStateType = o.FkExternalRecordStateType != null ? o.FkExternalRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
                })
                .OrderBy(sortBy);
        });

        // The result is Ok with the paging model attached, even when no links match.
        return new GenericApiResponse()
        {
            Code = ErrorCodes.Ok,
            Description = string.Empty,
            Data = paging
        };
    }

    public async Task<GenericApiResponse> AddAsync(PointOfCareAssociationAddModel model)
    {
        // The point of care is loaded with its existing links so the duplicate check can run in
        // memory and the new link can be saved with its parent.
        var poc = await pointsOfCareRepository.Get()
            .Include(x => x.ServicesPointsOfCares)
            .ThenInclude(x => x.FkService)
            .FirstOrDefaultAsync(x => x.PkPointOfCareId == model.PointOfCareId && x.PkPointOfCareVersion == model.PointOfCareVersion);

        if (poc == null)
            return new GenericApiResponse(ErrorCodes.PointOfCareNotFound);

        // The service must exist with the exact id and version, and this is checked before the
        // duplicate check.
        if (!await serviceRepository.AnyAsync(s => s.PkServiceId == model.ServiceId && s.PkServiceVersion == model.ServiceVersion))
            return new GenericApiResponse(ErrorCodes.ServiceNotFound);

        // A second link to the same service id and version is rejected with
        // AlreadyAddedContactMethodUseToPoc.
        if (poc.ServicesPointsOfCares.Any(sp => sp.FkServiceId == model.ServiceId && sp.FkServiceVersion == model.ServiceVersion))
            return new GenericApiResponse(ErrorCodes.AlreadyAddedContactMethodUseToPoc);

        // Both state columns start as Submitted, so each side has to be decided separately through
        // ApproveAsync. CreatedDate uses local server time.
        poc.ServicesPointsOfCares.Add(new ServicesPointsOfCare
        {
            FkPointOfCareId = poc.PkPointOfCareId,
            FkPointOfCareVersion = poc.PkPointOfCareVersion,
            FkServiceId = model.ServiceId.Value,
            FkServiceVersion = model.ServiceVersion.Value,
            FkRecordStateTypeId = (int)RecordStateTypeEnum.Submitted,
            FkExternalRecordStateTypeId = (int)RecordStateTypeEnum.Submitted,
            CreatedDate = DateTime.Now,
            FkCreatedBy = model.UserIdentity.Id
        });

        // The new link is saved as part of the point-of-care parent, not through the link
        // repository.
        await pointsOfCareRepository.UpdateAsync(poc);

        return GenericApiResponse.Ok;
    }

    public async Task<GenericApiResponse> RemoveAsync(PointOfCareAssociationRemoveModel model)
    {
        var poc = await pointsOfCareRepository.Get()
            .Include(x => x.ServicesPointsOfCares)
            .ThenInclude(x => x.FkService)
            .FirstOrDefaultAsync(x => x.PkPointOfCareId == model.PointOfCareId && x.PkPointOfCareVersion == model.PointOfCareVersion);

        if (poc == null)
            return new GenericApiResponse(ErrorCodes.PointOfCareNotFound);

        // A link that is not found is reported as ServiceNotFound, because there is no separate
        // code for it here.
        var sp = poc.ServicesPointsOfCares.FirstOrDefault(sp => sp.FkServiceId == model.ServiceId && sp.FkServiceVersion == model.ServiceVersion);
        if (sp == null)
            return new GenericApiResponse(ErrorCodes.ServiceNotFound);

        // The removal is made on the loaded collection, and the UpdateAsync call on the parent
        // below persists it.
        poc.ServicesPointsOfCares.Remove(sp);

        await pointsOfCareRepository.UpdateAsync(poc);

        return GenericApiResponse.Ok;
    }

    public async Task<GenericApiResponse> ApproveAsync(PointOfCareAssociationApproveModel model)
    {
        var (code, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
        if (code != ErrorCodes.Ok)
            return new GenericApiResponse(ErrorCodes.UserProfileGetFailed);

        // A link qualifies only while at least one side is still Submitted. Once both sides are
        // settled, the call returns ServicesPointsOfCareNotFound. A side that was already settled
        // can still be overwritten here while the other side stays Submitted.
        var sp = await servicesPointsOfCareRepository.Get()
            .Include(x => x.FkService)
            .Include(x => x.FkPointOfCare)
            .FirstOrDefaultAsync(x => x.FkServiceId == model.ServiceId && x.FkServiceVersion == model.ServiceVersion
                                && x.FkPointOfCareId == model.PointOfCareId && x.FkPointOfCareVersion == model.PointOfCareVersion
                                && (x.FkRecordStateTypeId == (int)RecordStateTypeEnum.Submitted || x.FkExternalRecordStateTypeId == (int)RecordStateTypeEnum.Submitted));

        if (sp == null)
            return new GenericApiResponse(ErrorCodes.ServicesPointsOfCareNotFound);

        // Service permission controls the FkRecordStateTypeId side and point-of-care permission
        // controls the external side. A caller with both permissions settles both sides in one
        // call. A caller with neither changes nothing, yet the update still runs and the call
        // returns Ok.
        bool isMy = PermissionsHelper.HasServicePermission(sp.FkService, model.UserIdentity.Id, profiles);
        bool hisMy = PermissionsHelper.HasPointOfCarePermission(sp.FkPointOfCare, model.UserIdentity.Id, profiles);

        if (isMy)
        {
            // When Approve is true, the side becomes Approved and gets an approval date and an
            // updater. When it is false, the side becomes Refused and leaves the date and updater
            // as they were.
            sp.FkRecordStateTypeId = model.Approve.Value ? (int)RecordStateTypeEnum.Approved : (int)RecordStateTypeEnum.Refused;
            if (model.Approve.Value)
            {
                sp.ApprovedDate = DateTime.Now;
                sp.FkUpdatedBy = model.UserIdentity.Id;
            }
        }

        if (hisMy)
        {
            sp.FkExternalRecordStateTypeId = model.Approve.Value ? (int)RecordStateTypeEnum.Approved : (int)RecordStateTypeEnum.Refused;
            if (model.Approve.Value)
            {
                sp.ExternalApprovedDate = DateTime.Now;
                // Both sides write the same FkUpdatedBy field, so approving both sides at once
                // records a single updater.
                sp.FkUpdatedBy = model.UserIdentity.Id;
            }
        }

        await servicesPointsOfCareRepository.UpdateAsync(sp);

        return GenericApiResponse.Ok;
    }
}
