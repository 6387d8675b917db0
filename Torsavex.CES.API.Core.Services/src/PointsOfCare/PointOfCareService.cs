/*
 * Generates sequential point-of-care codes and runs paged searches over points of care.
 * SearchAsync first loads the caller's profiles from the cache, then hands filtering, profile
 * visibility and sorting to Search, whose query the paging model runs, and wraps the filled paging
 * model in a generic response.
 */
using Torsavex.CES.API.Core.Data.Functions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Procedures;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.ElasticSearch;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Duplicates;
using Torsavex.CES.API.Core.Services.Interfaces.ElasticSearch;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Enums;

namespace Torsavex.CES.API.Core.Services.PointsOfCare;

public partial class PointOfCareService : IPointOfCareService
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

        // Casting to int? makes MaxAsync return null on an empty table instead of throwing, so the
        // first code is built from 0.
        int max = await pointOfCareRepository.Select().MaxAsync(x => (int?)x.PkPointOfCareId) ?? 0;

        // The next code is the highest key plus one, padded to ten digits: a highest key of 41
        // gives COD-AZ-POC-0000000042, and an empty table gives COD-AZ-POC-0000000001.
        return $"COD-AZ-POC-{(++max):0000000000}";
    }

    public async Task<GenericApiResponse> SearchAsync(PointOfCareSearchModel model)
    {
        #region Profiles
        (var code, var profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");

        // Any failed lookup is reported as ProfilesNotFound, whatever error code the cache itself
        // returned.
        if (code != ErrorCodes.None)
        {
            return new GenericApiResponse(ErrorCodes.ProfilesNotFound);
        }
        #endregion

        string sortBy = model.SortBy;

        // A null or empty SortBy falls back to sorting by Code.
        if (string.IsNullOrEmpty(model.SortBy))
        {
            sortBy = "Code";
        }

        var paging = new PagingModel<PointOfCareResultModel>(model.PageNumber, model.PageSize);

        // The filters, the visibility given by the profiles and the sort are applied in Search,
        // which hands the query to the paging model.
        await paging.ExecuteAsync(async () => await Search(model, paging, sortBy, profiles));

        // On success the response carries the filled paging model as its data.
        return new GenericApiResponse()
        {
            Code = ErrorCodes.None,
            Description = string.Empty,
            Data = paging,
        };
    }
}
