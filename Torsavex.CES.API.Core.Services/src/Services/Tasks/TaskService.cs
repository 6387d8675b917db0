/*
 * Counts records that need attention for a user's dashboard cards, grouped by record state, and
 * returns each count set as a GenericApiResponse. Each public method first loads the user's cached
 * profiles, then uses them in a permission predicate for every query. GetCardsAsync and
 * GetCardsAssociationsAsync share statesFilter to choose which states are counted.
 * GetCardEndTermsAsync counts approved organizations and services whose end date has passed. Each
 * query is deferred until its results are enumerated, either by ToList or by AddRange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Data.Interfaces.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Tasks;
using Torsavex.CES.API.Core.Services.Interfaces.Tasks;
using LinqKit;

namespace Torsavex.CES.API.Core.Services.Services.Tasks
{
    public partial class TaskService : ITaskService
    {
        /// <summary>
        /// Repositories each supply the records of one kind of entity, and the constructor assigns
        /// them once.
        /// </summary>
        private readonly IRecordStateTypeRepository recordStateTypeRepository;
        private readonly IOrganizationRepository organizationRepository;
        private readonly IDocumentRepository documentRepository;
        private readonly ILocationRepository locationRepository;
        private readonly IPointOfCareRepository pointOfCareRepository;
        private readonly IServiceRepository serviceRepository;
        private readonly IServicesPointsOfCareRepository servicesPointsOfCareRepository;
        /// <summary>
        /// Holds the record state ids counted by GetCardsAsync and GetCardsAssociationsAsync.
        /// GetCardsAsync also uses it to seed a zero card for each state.
        /// </summary>
        private readonly  int[] statesFilter = { 
            6, 
            2, 
            3, 
            4 
        };
        private readonly int[] permissionsSuper = { 
            3
        };

        public TaskService(IRecordStateTypeRepository recordStateTypeRepository, IOrganizationRepository organizationRepository, IDocumentRepository documentRepository, ILocationRepository locationRepository, IPointOfCareRepository pointOfCareRepository, IServiceRepository serviceRepository, IServicesPointsOfCareRepository servicesPointsOfCareRepository)
        {
            this.recordStateTypeRepository = recordStateTypeRepository;
            this.organizationRepository = organizationRepository;
            this.documentRepository = documentRepository;
            this.locationRepository = locationRepository;
            this.pointOfCareRepository = pointOfCareRepository;
            this.serviceRepository = serviceRepository;
            this.servicesPointsOfCareRepository = servicesPointsOfCareRepository;
        }

        public async Task<GenericApiResponse> GetCardsAsync(UserIdentity userIdentity)
        {
            // Profiles are looked up by the user's id and username joined with no separator. Any
            // error ends the call with ValidationFailed before any query is built.
            var (accessError, profiles) = await CacheManager.GetUserProfiles($"{userIdentity.Id}{userIdentity.Username}");
            if (accessError != ErrorCodes.Success)
                return new(ErrorCodes.ValidationFailed);

            // Each of the four entity queries keeps current rows (not InHistory) in a filtered
            // state that the user may access, then yields one card per state with that kind's
            // count.
            var organizationsResult = organizationRepository.Select()
                .Where(o => !o.InHistory)
                .Where(o => statesFilter.Contains(o.FkRecordStateTypeId))
                .Where(PermissionsHelper.HasOrganizationPermission(userIdentity.Id, profiles))
                .GroupBy(o => o.FkRecordStateTypeId)
                .Select(o => new CardModel { RecordStateId = o.Key, Total = o.Count() });

            var documentsResult = documentRepository.Select()
               .Where(o => !o.InHistory)
               .Where(o => statesFilter.Contains(o.FkRecordStateTypeId))
               .Where(PermissionsHelper.HasDocumentPermission(userIdentity.Id, profiles))
               .GroupBy(o => o.FkRecordStateTypeId)
               .Select(o => new CardModel { RecordStateId = o.Key, Total = o.Count() });

            var pointsOfCareResult = pointOfCareRepository.Select()
              .Where(o => !o.InHistory)
              .Where(o => statesFilter.Contains(o.FkRecordStateTypeId))
              .Where(PermissionsHelper.HasPointOfCarePermission(userIdentity.Id, profiles))
              .GroupBy(o => o.FkRecordStateTypeId)
              .Select(o => new CardModel { RecordStateId = o.Key, Total = o.Count() });

            var servicesResult = serviceRepository.Select()
              .Where(o => !o.InHistory)
              .Where(o => statesFilter.Contains(o.FkRecordStateTypeId))
              .Where(PermissionsHelper.HasServicePermission(userIdentity.Id, profiles))
              .GroupBy(o => o.FkRecordStateTypeId)
              .Select(o => new CardModel { RecordStateId = o.Key, Total = o.Count() });

            // Starts with a Total 0 card for each filtered state found in the record state table,
            // so a state with no matching records still gets a card.
            var recordStatesResult = recordStateTypeRepository.Select()
                .Where(o => statesFilter.Contains(o.PkRecordStateTypeId))
                .Select(r => new CardModel { RecordStateId = r.PkRecordStateTypeId, Total = 0 })
                .Concat(organizationsResult)
                .Concat(documentsResult)
                .Concat(pointsOfCareResult)
                .Concat(servicesResult);

            // Merges the seed and the four per-kind cards by state and sums them. For example, if
            // state 2 has a seed of 0, 5 organizations and 3 documents, the result for state 2 is
            // 8.
            var baseResult = (recordStatesResult)
                .GroupBy(t => t.RecordStateId)
                .Select(o => new CardModel { RecordStateId = o.Key, Total = o.Select(p => p.Total).Sum() });

            var response = new GenericApiResponse(ErrorCodes.Success)
            {
                Data = baseResult.ToList()
            };

            return response;
        }

        public async Task<GenericApiResponse> GetCardsAssociationsAsync(UserIdentity userIdentity)
        {
            var (accessError, profiles) = await CacheManager.GetUserProfiles($"{userIdentity.Id}{userIdentity.Username}");
            if (accessError != ErrorCodes.Success)
                return new(ErrorCodes.ValidationFailed);

            // A link row is counted if either its own state or its external state is in the
            // filter. It is still grouped by its own state, so a row whose external state matches
            // can add to a card whose key is outside statesFilter.
            var servicesResult = servicesPointsOfCareRepository.Select()
               .Where(o => statesFilter.Contains(o.FkRecordStateTypeId) || statesFilter.Contains((int)o.FkExternalRecordStateTypeId))
               .Where(PermissionsHelper.HasServicesPointsOfCarePermission(userIdentity.Id, profiles))
               .GroupBy(o => o.FkRecordStateTypeId)
               .Select(o => new CardModel { RecordStateId = o.Key, Total = o.Count() });

            // Each key is already unique after the first grouping, so regrouping keeps the same
            // totals. Unlike GetCardsAsync, nothing is seeded, so states with no rows are left
            // out.
            var baseResult = (servicesResult)
                .GroupBy(t => t.RecordStateId)
                .Select(o => new CardModel { RecordStateId = o.Key, Total = o.Select(p => p.Total).Sum() });

            var response = new GenericApiResponse(ErrorCodes.Success)
            {
                Data = baseResult.ToList()
            };

            return response;
        }

        public async Task<GenericApiResponse> GetCardEndTermsAsync(UserIdentity userIdentity)
        {
            var (accessError, profiles) = await CacheManager.GetUserProfiles($"{userIdentity.Id}{userIdentity.Username}");
            if (accessError != ErrorCodes.Success)
                return new(ErrorCodes.ValidationFailed);

            // The query keeps only approved, current organizations the user may access whose
            // EndDate is earlier than the local DateTime.Now. They are grouped by state, which
            // here is always Approved.
            var organizationsResult = organizationRepository.Select()
                .Where(o => !o.InHistory)
                .Where(o => o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
                .Where(PermissionsHelper.HasOrganizationPermission(userIdentity.Id, profiles))
                .Where(o => o.EndDate < DateTime.Now)
                .GroupBy(o => o.FkRecordStateTypeId)
                .Select(o => new CardModel { RecordStateId = o.Key, Total = o.Count() });

            // Services use the same conditions as organizations, so each query yields at most one
            // card.
            var servicesResult = serviceRepository.Select()
              .Where(o => !o.InHistory)
              .Where(o => o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved)
              .Where(PermissionsHelper.HasServicePermission(userIdentity.Id, profiles))
              .Where(o => o.EndDate < DateTime.Now)
              .GroupBy(o => o.FkRecordStateTypeId)
              .Select(o => new CardModel { RecordStateId = o.Key, Total = o.Count() });

            // AddRange runs both queries and copies their cards into memory before they are
            // merged.
            List<CardModel> cardsresult = new List<CardModel>();
            cardsresult.AddRange(organizationsResult);
            cardsresult.AddRange(servicesResult);

            // The at most two Approved cards are summed into one. For example, 4 expired
            // organizations and 2 expired services give one card with Total 6. If nothing has
            // expired, the list is empty rather than holding a zero card.
            var baseResult = cardsresult
                .GroupBy(t => t.RecordStateId)
                .Select(o => new CardModel { RecordStateId = o.Key, Total = o.Select(p => p.Total).Sum() });

            var response = new GenericApiResponse(ErrorCodes.Success)
            {
                Data = baseResult.ToList()
            };

            return response;
        }
    }
}
