using Torsavex.CES.API.Core.Data.Entities.Duplicates;
using Torsavex.CES.API.Core.Data.Functions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Entities.ElasticSearch;
using Torsavex.CES.API.Core.Data.Procedures;
using Torsavex.CES.API.Core.Domain.Exceptions.Models;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.FiltersParameters.PointsOfCare;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Enums.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.ElasticSearch;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare.Cudus;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Duplicates;
using Torsavex.CES.API.Core.Services.Interfaces.ElasticSearch;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Enums;

namespace Torsavex.CES.API.Core.Services.PointsOfCare;

/// <summary>
/// Searches points of care for a signed-in user and issues new point-of-care codes.
/// </summary>
public class PointOfCareService : IPointOfCareService
{
    private readonly IPointOfCareRepository pointOfCareRepository;
    private readonly IFnSequenceRepository fnSequenceRepository;
    private readonly IDuplicateService duplicateService;
    private readonly IElasticSearchService elasticSearchService;
    private readonly ISpHierarchicalRepository spHierarchicalRepository;

    #region Constructor

    public PointOfCareService(IPointOfCareRepository pointOfCareRepository, IFnSequenceRepository fnSequenceRepository,
        IDuplicateService duplicateService, IElasticSearchService elasticSearchService, ISpHierarchicalRepository spHierarchicalRepository)
    {
        this.pointOfCareRepository = pointOfCareRepository;
        this.fnSequenceRepository = fnSequenceRepository;
        this.duplicateService = duplicateService;
        this.elasticSearchService = elasticSearchService;
        this.spHierarchicalRepository = spHierarchicalRepository;
    }

    #endregion
    public async Task<string> GenerateNewCode()
    {

        // MaxAsync over an empty table yields null, so the sequence starts from 0 and the first
        // code ends in 1.
        int max = await pointOfCareRepository.Select().MaxAsync(x => x.PkPointOfCareId) ?? 0;

        // Next code is one past the highest primary key, padded to ten digits: max 41 gives
        // "COD-AZ-POC-0000000042". Two calls before an insert return the same code.
        return $"COD-AZ-POC-{(++max):0000000000}";
    }

    public async Task<GenericApiResponse> SearchAsync(PointOfCareSearchModel model)
    {
        #region Profiles
        (var code, var profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");

        if (code != ErrorCodes.None)
        {
            return new GenericApiResponse(ErrorCodes.ProfilesNotFound);
        }
        #endregion

        string sortBy = model.SortBy;

        // Default sort by Code keeps paging order stable when the caller sends none.
        if (string.IsNullOrEmpty(model.SortBy))
        {
            sortBy = "Code";
        }

        var paging = new PagingModel<PointOfCareResultModel>(model.PageNumber, model.PageSize);

        await paging.ExecuteAsync(async () =>
        {
            // The name search runs only when a name is given; otherwise ids stay as an empty list.
            ElasticSearchModel searchModel = string.IsNullOrEmpty(model.Name) ? null : new ElasticSearchModel("cudu_index", "name", model.Name, true);
            var ids = new List<string>();
            long count = 0;
            if (searchModel != null)
            {
                (ElasticSearchResult Data, ErrorCodes Code) result = await elasticSearchService.GetDocumentIdsAsync(model.SearchEngine, searchModel);

                // An index failure is thrown so it escapes the paging callback, while the helper
                // failures below just return no page.
                if (result.Data.Result == ElasticSearchResultType.Error)
                {
                    throw new CesException(result.Code);
                }

                GenericApiResponse response = ElasticSearchDocumentHelper.GetDocumentIds(result.Data);

                // Returning null inside the callback gives an empty page rather than an error
                // response.
                if (response.Code != ErrorCodes.None)
                {
                    return null;
                }

                ElasticsearchSearchResultModel searchResult = await ElasticSearchDocumentHelper.GetDataFromElasticSearchResult(model.SearchEngine, result.Data);

                if (searchResult.Code != ErrorCodes.None)
                {
                    return null;
                }
                // The cast gives null if the helper's Data is not a string sequence.
                ids = (response.Data as IEnumerable<string>)?.ToList();
                count = searchResult.Count;

            }

            // Null ids (no name search, or a non-list Data) fall through and leave the id filter
            // unset; only an explicit empty list, meaning the search matched nothing, ends with no
            // page.
            if (ids is { Count: 0 })
            {
                return null;
            }

            var filters = new PointOfCareViewFilters
            {
                AdministrativeRegionsIds = model.AdministrativeRegionsIds,
                Codes = string.IsNullOrEmpty(model.Code)
                    ? new List<string>()
                    : new List<string>() { model.Code },
                Name = model.Name,
                Adm2PCodes = string.IsNullOrEmpty(model.Pcode)
                    ? new List<string>()
                    : new List<string>() { model.Pcode },
                Descriptions = string.IsNullOrEmpty(model.Description)
                    ? new List<string>()
                    : new List<string>() { model.Description },
                Status = model.Status,
                AdministrativeRegionsPCodes = model.AdministrativeRegionPCodes,
                Ids = ids,
                ReferenceCodes = string.IsNullOrEmpty(model.ReferenceCode)
                    ? new List<string>()
                    : new List<string>() { model.ReferenceCode },
                StatusCode = model.StatusCode,
                Tags=model.Tags,
                ExternalSources=model.ExternalSources,
                EntityRequester=model.EntityRequester
            };

            // Any SortDirection other than "descend" sorts ascending.
            PagingResult<PointsOfCareView> result = await pointOfCareRepository.GetPointOfCaresAsync(model.PageNumber, model.PageSize, sortBy, model.SortDirection == "descend", filters);

            var settings = new List<PointOfCareResultModel>();

            foreach (PointsOfCareView item in result.Results)
            {

                var setting = new PointOfCareResultModel(item);
                // Profiles are needed to map filter values onto each result row.
                setting.MapFiltersValues(profiles);
                settings.Add(setting);
            }

            // A name search reports the index hit count as the total, not the database count, so
            // the two can differ when other filters also narrow the rows.
            return new PagingResult<PointOfCareResultModel>(settings, count > 0 ? count : result.TotalCount);
        });

        return new GenericApiResponse()
        {
            Code = ErrorCodes.None,
            Description = string.Empty,
            Data = paging,
        };
    }
}
