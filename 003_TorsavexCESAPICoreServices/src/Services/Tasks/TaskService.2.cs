using System.Linq.Expressions;
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Domain.Entities;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Tasks;
using Torsavex.CES.API.Core.Domain.Profiles;
using Torsavex.CES.API.Core.Services.Interfaces.Tasks;

namespace Torsavex.CES.API.Core.Services.Services.Tasks;

public partial class TaskService : ITaskService
{
    /// <summary>
    /// Looks up the caller's profiles first. Any result other than Success ends the request with
    /// ErrorWhenGetProfiles, so no paging is built.
    /// </summary>
    public async Task<GenericApiResponse> SearchAssociationsAsync(TaskSearchAssociationModel model)
    {
        // The cache key is the user's Id followed directly by the Username, with no separator
        // between them. For example, Id 12 and Username "ann" give "12ann".
        var (error, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
        if (error != ErrorCodes.Success)
            return new GenericApiResponse(ErrorCodes.ErrorWhenGetProfiles);

        // Copies SortBy so the request model keeps the value the caller sent. A null or empty
        // value falls back to a per-search default.
        var sortBy = model.SortBy;
        if (string.IsNullOrEmpty(model.SortBy)) 
            sortBy = "ServiceName";
        
        // The page number and page size come straight from the request. The whole paging object is
        // returned as Data.
        var paging = new PagingModel<TaskAssociationResultModel>(model.PageNumber, model.PageSize);
        await paging.ExecuteAsync(async () =>
        {
            
        });

        return new GenericApiResponse
        {
            Code = ErrorCodes.Success,
            Description = string.Empty,
            Data = paging
        };
    }

    public async Task<GenericApiResponse> SearchEndTermsAsync(TaskSearchEndTermsModel model)
    {
        var (error, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
        if (error != ErrorCodes.Success)
            return new GenericApiResponse(ErrorCodes.ErrorWhenGetProfiles);

        var sortBy = model.SortBy;
        // Each search has its own default: "ServiceName" for associations, "objectTypeId" for end
        // terms and "creationDate" for tasks.
        if (string.IsNullOrEmpty(model.SortBy))
            sortBy = "objectTypeId";

        var paging = new PagingModel<TaskSearchEndTermResultModel>(model.PageNumber, model.PageSize);
        await paging.ExecuteAsync(async () =>
        {

        });

        return new GenericApiResponse
        {
            Code = ErrorCodes.Success,
            Description = string.Empty,
            Data = paging
        };
    }

    public async Task<GenericApiResponse> SearchAsync(TaskSearchModel model)
    {
        var (error, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
        if (error != ErrorCodes.Success)
            return new GenericApiResponse(ErrorCodes.ErrorWhenGetProfiles);

        var sortBy = model.SortBy;
        if (string.IsNullOrEmpty(model.SortBy))
            sortBy = "creationDate";

        var paging = new PagingModel<TaskResultModel>(model.PageNumber, model.PageSize);
        await paging.ExecuteAsync(async () =>
        {

        });

        return new GenericApiResponse
        {
            Code = ErrorCodes.Success,
            Description = string.Empty,
            Data = paging
        };
    }
}
