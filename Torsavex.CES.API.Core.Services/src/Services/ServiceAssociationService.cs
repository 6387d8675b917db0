/*
 * Manages the links between a service version and a point-of-care version. It can list them in
 * pages with texts in the user's language, add a link, remove one, and record an approval or
 * refusal. Add and remove work on the service's loaded link collection and save through the
 * service repository. Search and approval query the link repository directly. Each link carries
 * two independent states: FkRecordStateTypeId for the service side and FkExternalRecordStateTypeId
 * for the point-of-care side. Search and approval both require that user profiles can be read from
 * CacheManager.
 */
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Services.ServiceAssociation;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace Torsavex.CES.API.Core.Services.Services
{
    public class ServiceAssociationService : IServiceAssociationService
    {
        private readonly IPointOfCareRepository pointsOfCareRepository;
        private readonly IServiceRepository serviceRepository;
        /// <summary>
        /// Link-table repository, used directly by SearchAsync and ApproveAsync; AddAsync and
        /// RemoveAsync reach links through the service entity instead.
        /// </summary>
        private readonly IServicesPointsOfCareRepository servicesPointsOfCareRepository;
        public ServiceAssociationService(
            IPointOfCareRepository pointsOfCareRepository,
            IServiceRepository serviceRepository,
            IServicesPointsOfCareRepository servicesPointsOfCareRepository)
        {
            this.pointsOfCareRepository = pointsOfCareRepository;
            this.serviceRepository = serviceRepository;
            this.servicesPointsOfCareRepository = servicesPointsOfCareRepository;
        }

        public async Task<GenericApiResponse> SearchAsync(ServiceAssociationSearchModel model)
        {
            // The profile cache key is the user Id followed directly by the Username with no
            // separator, e.g. Id 12 and Username "ana" give "12ana". In this method the profiles
            // only gate access: any error returns UserDontHaveProfiles.
            var (error, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
			if (error != ErrorCodes.None)
			{
				return new GenericApiResponse(ErrorCodes.UserDontHaveProfiles);
			}

			var sortBy = model.SortBy;
            if (string.IsNullOrEmpty(model.SortBy))
            {
                // A null or empty SortBy falls back to PointOfCareCode; the chosen value is passed
                // as a string to OrderBy at the end of the projection.
                sortBy = "PointOfCareCode";
			}

			// The paging model is built from the requested page number and size, and the whole
			// paging object is returned as the response Data.
			var paging = new PagingModel<ServiceAssociationResultModel>(model.PageNumber, model.PageSize);

            await paging.ExecuteAsync(async () =>
            {
                // Rows are limited to the one service id and version requested; the includes bring
                // in the state, point-of-care, channel-type and organization texts read by the
                // projection below.
                var query = servicesPointsOfCareRepository.Select()
               .Include(x => x.FkRecordStateType).ThenInclude(x => x.RecordStateTypeTexts)
               .Include(x => x.FkExternalRecordStateType).ThenInclude(x => x.RecordStateTypeTexts)
               .Include(x => x.FkService)
               .Include(x => x.FkPointOfCare).ThenInclude(x => x.PointOfCareTexts)
               .Include(x => x.FkPointOfCare).ThenInclude(x => x.FkChannel).ThenInclude(x => x.FkChannelType).ThenInclude(x => x.ChannelTypeTexts)
               .Include(x => x.FkPointOfCare).ThenInclude(x => x.PointsOfCareOrganizations).ThenInclude(x => x.FkOrganizationParent).ThenInclude(x => x.OrganizationTexts)
               .Where(x => x.FkServiceId == model.ServiceId && x.FkServiceVersion == model.ServiceVersion);

                // The state filter applies only when the list is non-null and non-empty, so an
                // empty list means "all states" rather than "no rows".
                if (model.RecordStateTypeIds != null && model.RecordStateTypeIds.Any())
                {
                    query = query.Where(o => model.RecordStateTypeIds.Contains(o.FkRecordStateTypeId));
                }

                // External is true when the point of care's parent organization differs from the
                // service's parent organization. Each localized name uses the first text whose
                // Language equals the user's language. The service-side state maps to
                // ServiceRecordStateType*, and the external state maps to
                // PointOfCareRecordStateType*.
                paging.QueryAsync = query.AsQueryable().Select(o => new ServiceAssociationResultModel
                {
                    PointOfCareId = o.FkPointOfCareId,
                    PointOfCareVersion = o.FkPointOfCareVersion,
                    ServiceId = o.FkServiceId,
                    ServiceVersion = o.FkServiceVersion,
                    External = o.FkPointOfCare.FkOrganizationParent.PkOrganizationId != o.FkService.FkOrganizationParent.PkOrganizationId,
					PointOfCareCode = o.FkPointOfCare.Code,
                    PointOfCareChannelTypeId = o.FkPointOfCare.FkChannel != null ? o.FkPointOfCare.FkChannel.FkChannelTypeId : default(int?),
					PointOfCareChannelType =  o.FkPointOfCare.FkChannel != null && o.FkPointOfCare.FkChannel.FkChannelType != null ? o.FkPointOfCare.FkChannel.FkChannelType.ChannelTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
					PointOfCareAbreviation = o.FkPointOfCare.PointOfCareTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Abreviation,
                    PointOfCareName = o.FkPointOfCare.PointOfCareTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
					PointOfCareOrganizationId = o.FkPointOfCare.FkOrganizationParent != null ? o.FkPointOfCare.FkOrganizationParent.PkOrganizationId : default(int?),
					PointOfCareOrganizationVersion = o.FkPointOfCare.FkOrganizationParent != null ? o.FkPointOfCare.FkOrganizationParent.PkOrganizationVersion : default(int?),
					PointOfCareOrganization = o.FkPointOfCare.FkOrganizationParent != null ? o.FkPointOfCare.FkOrganizationParent.OrganizationTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
					ServiceRecordStateTypeId = (int?)o.FkRecordStateTypeId,
                    ServiceRecordStateType = o.FkRecordStateType != null ? o.FkRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null,
					PointOfCareRecordStateTypeId = o.FkExternalRecordStateTypeId,
                    PointOfCareRecordStateType = o.FkExternalRecordStateType != null ? o.FkExternalRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null
                }).OrderBy(sortBy);
            });

			return new GenericApiResponse
			{
				Code = ErrorCodes.None,
				Description = string.Empty,
				Data = paging
			};
		}

		public async Task<GenericApiResponse> AddAsync(ServiceAssociationAddModel model)
        {
            // Existing links are loaded with the service so the duplicate check and the Add below
            // work on the tracked collection.
            var service = await serviceRepository.Get()
                .Include(x => x.ServicesPointsOfCares)
                .ThenInclude(x => x.FkPointOfCare)
                .FirstOrDefaultAsync(x => x.PkServiceId == model.ServiceId && x.PkServiceVersion == model.ServiceVersion);

            if (service == default)
            {
                return new GenericApiResponse(ErrorCodes.ServicePkInvalid);
            }

            // The point of care is checked on its own repository, because a point of care that is
            // not yet linked does not appear in the service's loaded links.
            if (!await pointsOfCareRepository.AnyAsync(s => s.PkPointOfCareId == model.PointOfCareId && s.PkPointOfCareVersion == model.PointOfCareVersion))
            {
                return new GenericApiResponse(ErrorCodes.PointOfCarePkInvalid);
            }

            // A duplicate is the same point-of-care id and version; the same id with another
            // version is accepted as a new link.
            if (service.ServicesPointsOfCares.Any(sp => sp.FkPointOfCareId == model.PointOfCareId && sp.FkPointOfCareVersion == model.PointOfCareVersion))
            {
                return new GenericApiResponse(ErrorCodes.ServicePointOfCareExists);
            }

            // The new link starts as Submitted on both sides, which is the state ApproveAsync
            // looks for. The nullable ids are read with .Value, so they must carry values by this
            // point.
            service.ServicesPointsOfCares.Add(new ServicesPointsOfCare
            {
                FkPointOfCareId = model.PointOfCareId.Value,
                FkPointOfCareVersion = model.PointOfCareVersion.Value,
                FkServiceId = service.PkServiceId,
                FkServiceVersion = service.PkServiceVersion,
                FkRecordStateTypeId = (int)RecordStateTypeEnum.Submitted,
                FkExternalRecordStateTypeId = (int)RecordStateTypeEnum.Submitted,
                CreatedDate = DateTime.Now,
                FkCreatedBy = model.UserIdentity.Id
            });

            // The new link is saved by updating the service aggregate that owns the collection.
            await serviceRepository.UpdateAsync(service);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> RemoveAsync(ServiceAssociationRemoveModel model)
        {
            var service = await serviceRepository.Get()
                .Include(x => x.ServicesPointsOfCares)
                .ThenInclude(x => x.FkPointOfCare)
                .FirstOrDefaultAsync(x => x.PkServiceId == model.ServiceId && x.PkServiceVersion == model.ServiceVersion);

            if (service == default)
            {
                return new GenericApiResponse(ErrorCodes.ServicePkInvalid);
            }

            // A point of care that is not linked to this service is reported as
            // PointOfCarePkInvalid, not as a missing link.
            var servicePointOfCare = service.ServicesPointsOfCares.FirstOrDefault(sp => sp.FkPointOfCareId == model.PointOfCareId && sp.FkPointOfCareVersion == model.PointOfCareVersion);
            if (servicePointOfCare == default)
            {
                return new GenericApiResponse(ErrorCodes.PointOfCarePkInvalid);
            }

            // The link is removed from the tracked collection, and the change is saved by updating
            // the service.
            service.ServicesPointsOfCares.Remove(servicePointOfCare);
            await serviceRepository.UpdateAsync(service);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> ApproveAsync(ServiceAssociationApproveModel model)
        {
            // Unlike in SearchAsync, these profiles feed the permission checks below.
            var (error, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
            if (error != ErrorCodes.None)
            {
                return new GenericApiResponse(ErrorCodes.UserDontHaveProfiles);
            }

            // Only a link with at least one side still Submitted is found. Once both sides are
            // decided, further calls return ServicePointOfCarePkInvalid.
            var servicePointOfCare = await servicesPointsOfCareRepository.Get()
				.Include(x => x.FkService)
                .Include(x => x.FkPointOfCare)
                .FirstOrDefaultAsync(x =>
                x.FkServiceId == model.ServiceId
                && x.FkServiceVersion == model.ServiceVersion
                && x.FkPointOfCareId == model.PointOfCareId
                && x.FkPointOfCareVersion == model.PointOfCareVersion
                && (x.FkRecordStateTypeId == (int)RecordStateTypeEnum.Submitted
                    || x.FkExternalRecordStateTypeId == (int)RecordStateTypeEnum.Submitted));

            if (servicePointOfCare == default)
            {
                return new GenericApiResponse(ErrorCodes.ServicePointOfCarePkInvalid);
            }

            // The two permissions are evaluated independently. A user holding both decides both
            // sides in one call. A user holding neither still gets the entity saved unchanged and
            // Ok returned.
            var hasService = PermissionsHelper.HasServicePermission(servicePointOfCare.FkService, model.UserIdentity.Id, profiles);
			var hasPointOfCare = PermissionsHelper.HasPointOfCarePermission(servicePointOfCare.FkPointOfCare, model.UserIdentity.Id, profiles);
            if (hasService)
            {
                // The service-side state is overwritten even if it was already decided, as long as
                // the other side is still Submitted. Refusal sets only the state and leaves
                // ApprovedDate and FkUpdatedBy unchanged.
                servicePointOfCare.FkRecordStateTypeId = (bool)model.Approve ? (int)RecordStateTypeEnum.Approved : (int)RecordStateTypeEnum.Refused;
                if ((bool)model.Approve)
                {
                    servicePointOfCare.ApprovedDate = DateTime.Now;
                    servicePointOfCare.FkUpdatedBy = model.UserIdentity.Id;
				}
            }

            if (hasPointOfCare)
            {
                // Mirrors the service-side branch for the point-of-care side, stamping
                // ExternalApprovedDate on approval.
                servicePointOfCare.FkExternalRecordStateTypeId = (bool)model.Approve ? (int)RecordStateTypeEnum.Approved : (int)RecordStateTypeEnum.Refused;
				if ((bool)model.Approve)
				{
					servicePointOfCare.ExternalApprovedDate = DateTime.Now;
					servicePointOfCare.FkUpdatedBy = model.UserIdentity.Id;
				}
			}

			// The link is saved through its own repository, not through the service as in AddAsync
			// and RemoveAsync.
			await servicesPointsOfCareRepository.UpdateAsync(servicePointOfCare);

            return GenericApiResponse.Ok;
        }
    }
}
