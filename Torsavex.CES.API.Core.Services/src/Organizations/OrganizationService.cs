/*
 * Creates codes for new organizations and runs a paged organization search. The code generator
 * reads the highest organization id through the repository and formats the next number. The search
 * first loads the caller's profiles from the cache and stops with an invalid-request response if
 * that fails. It then picks a sort order and builds a paging model, which runs the query and is
 * returned as the response data. The constructor stores the injected repositories, services and
 * notification hub context in read-only fields.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Locations;
using Torsavex.CES.API.Core.Data.Interfaces.Organizations;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Data.Procedures;
using Torsavex.CES.API.Core.Domain;
using Torsavex.CES.API.Core.Domain.Exceptions;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Documents;
using Torsavex.CES.API.Core.Domain.Models.Locations;
using Torsavex.CES.API.Core.Domain.Models.Organizations;
using Torsavex.CES.API.Core.Domain.Models.Organizations.Settings;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Data.Functions;
using Torsavex.CES.API.Core.Services.Interfaces.Duplicates;
using Torsavex.CES.API.Core.Services.Interfaces.ElasticSearch;
using Torsavex.CES.API.Core.Services.Interfaces.Organizations;
using Torsavex.CES.API.Core.Services.Notifications;
using Microsoft.IdentityModel.Tokens;

namespace Torsavex.CES.API.Core.Services.Organizations
{
    public partial class OrganizationService : IOrganizationService
    {
        /// <summary>
        /// Dependencies supplied once through the constructor and never reassigned afterwards.
        /// </summary>
        private readonly IOrganizationRepository organizationRepository;
        private readonly ILocationRepository locationRepository;
        private readonly IDocumentRepository documentRepository;
        private readonly IServiceRepository serviceRepository;
        private readonly IPointOfCareRepository pointOfCareRepository;
        private readonly IFnSequenceRepository fnSequenceRepository;
        private readonly IDuplicateService duplicateService;
        private readonly IElasticSearchService elasticSearchService;
        private readonly IHubContext<NotificationsHub> notificationsHubContext;
        private readonly ISpHierarchicalRepository spHierarchicalRepository;
        

        public OrganizationService(
            IOrganizationRepository organizationRepository,
            IFnSequenceRepository fnSequenceRepository,
            IDuplicateService duplicateService,
            ILocationRepository locationRepository,
            IServiceRepository serviceRepository,
            IDocumentRepository documentRepository,
            IPointOfCareRepository pointOfCareRepository,
            IElasticSearchService elasticSearchService,
            IHubContext<NotificationsHub> notificationsHubContext,
            ISpHierarchicalRepository spHierarchicalRepository
        )
        {
            this.organizationRepository = organizationRepository;
            this.fnSequenceRepository = fnSequenceRepository;
            this.duplicateService = duplicateService;
            this.serviceRepository= serviceRepository;
            this.locationRepository = locationRepository;
            this.documentRepository = documentRepository;
            this.pointOfCareRepository = pointOfCareRepository;
            this.elasticSearchService = elasticSearchService;
            this.notificationsHubContext = notificationsHubContext;
            this.spHierarchicalRepository = spHierarchicalRepository;
        }

        #region BASE
        /// <summary>
        /// Generates a new unique organization code
        /// </summary>
        /// <returns>Returns the generated unique organization code</returns>
        public async Task<string> GenerateNewCode()
        {
            // Casting the id to a nullable int makes MaxAsync return null on an empty table
            // instead of throwing, so the fallback gives 0 and the first code is numbered 1.
            var lastId = await organizationRepository.Select().MaxAsync(x => (Int32?)x.PkOrganizationId) ?? 0;

            // The id is incremented before formatting and padded to ten digits, so a highest id of
            // 41 gives "COD-AZ-ENT-0000000042"; any Int32 value fits in ten digits.
            var code = $"COD-AZ-ENT-{++lastId:0000000000}";

            return code;
        }

        #endregion

        #region SEARCH

        /// <summary>
        /// Searches and paginates the organization by the specific filters
        /// </summary>
        /// <param name="model">Represents the OrganizationSearchModel containing the search model</param>
        /// <returns>Returns the GenericApiResponse with the paginated list of OrganizationResultModel</returns>
        public async Task<GenericApiResponse> SearchAsync(OrganizationSearchModel model)
        {
            // The cache key is the user id followed directly by the username, with no separator
            // between them.
            var (errorCode, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");

            // Any cache error, whatever its code, is reported to the caller as InvalidRequest.
            if (errorCode != ErrorCodes.Ok)
            {
                return new GenericApiResponse(ErrorCodes.InvalidRequest);
            }

            var sortBy = model.SortBy;

            // A null or empty sort falls back to descending code order; codes made by
            // GenerateNewCode share one prefix and one length, so ordering them as text matches
            // their numeric order.
            if (string.IsNullOrEmpty(model.SortBy))
            {
                sortBy = "Code desc";
            }

            // The paging model takes the requested page number and page size, and is the object
            // that ExecuteAsync fills.
            var paging = new PagingModel<OrganizationResultModel>(model.PageNumber, model.PageSize);

            // The filters, the visibility given by the profiles and the sort are applied in
            // GetSettingsAsync, which hands the query to the paging model.
            await paging.ExecuteAsync(async () => await GetSettingsAsync(paging, model, profiles, sortBy));

            // Code 0 with an empty description marks success; Data holds the paging model with its
            // loaded page.
            return new GenericApiResponse()
            {
                Code = 0,
                Description = string.Empty,
                Data = paging
            };
        }
        #endregion
    }
}
