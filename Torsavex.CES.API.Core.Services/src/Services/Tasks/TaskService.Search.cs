/*
 * Runs the three task searches: associations, end terms and tasks. Each one loads the caller's
 * profiles from the cache, returns ErrorWhenGetProfiles early if that fails, and otherwise chooses
 * a sort key and builds a paging object from the request's page number and size. The paging
 * object's ExecuteAsync is given a lambda that supplies the search, and the same paging object is
 * returned as Data. End terms builds its query inline; the other two searches hand the work to
 * helpers along with the profiles, the sort key and the paging object.
 */
using System.Linq.Expressions;
using Torsavex.CES.API.Core.Data;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Tasks;
using Torsavex.CES.API.Core.Services.Interfaces.Tasks;

namespace Torsavex.CES.API.Core.Services.Services.Tasks;

public partial class TaskService : ITaskService
{
    public async Task<GenericApiResponse> SearchAssociationsAsync(TaskSearchAssociationModel model)
    {
        // The cache key is the user id followed directly by the username, with no separator, so Id
        // 42 and username "ann" give "42ann".
        var (error, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
        // Any code other than Success ends the search here, so no paging object is built and the
        // response carries no Data.
        if (error != ErrorCodes.Success)
            return new GenericApiResponse(ErrorCodes.ErrorWhenGetProfiles);

        var sortBy = model.SortBy;
        // An empty string counts as missing, the same as null, so either one falls back to sorting
        // by service name.
        if (string.IsNullOrEmpty(model.SortBy)) 
            sortBy = "ServiceName";
        
        // The paging object keeps the requested page number and size and is later returned as the
        // response's Data.
        var paging = new PagingModel<TaskAssociationResultModel>(model.PageNumber, model.PageSize);
        await paging.ExecuteAsync(async () =>
        {
            // The helper gets the profiles, the resolved sort key and the paging object, so the
            // permission and sort choices made above reach the query it builds.
            await GetServiceTaskAssociations(model, profiles, sortBy, paging);
        });

        // On success the description is empty and the result travels only in Data.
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
        // terms and "Name" for tasks.
        if (string.IsNullOrEmpty(model.SortBy))
            sortBy = "objectTypeId";

        var paging = new PagingModel<TaskSearchEndTermResultModel>(model.PageNumber, model.PageSize);
        await paging.ExecuteAsync(async () =>
        {
            // The rows the end-term card counts: current approved organizations and services, visible
            // to the caller, whose end date has passed.
            var organizations = organizationRepository.Select()
                .Where(o => !o.InHistory && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved && o.EndDate < DateTime.Now)
                .Where(PermissionsHelper.HasOrganizationPermission(model.UserIdentity.Id, profiles))
                .Select(o => new TaskSearchEndTermResultModel
                {
                    ObjectTypeId = (int)ObjectTypeEnum.Organization,
                    Id = new IdVersion() { Id = o.PkOrganizationId, Version = o.PkOrganizationVersion },
                    Organization = new IdVersion() { Id = o.FkOrganizationParentId, Version = o.FkOrganizationParentVersion },
                    Name = Convert.ToString(o.OrganizationTexts.FirstOrDefault(e => e.Language == model.UserIdentity.Language).Name),
                    RecordStateTypeId = (int?)o.FkRecordStateTypeId,
                    RecordStateType = (o.FkRecordStateType != null ? o.FkRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null),
                    Code = o.Code,
                    UpdatedBy = o.FkUpdatedByNavigation.DisplayName ?? o.FkCreatedByNavigation.DisplayName,
                    StartDate = o.StartDate,
                    EndDate = o.EndDate
                });

            // This query mirrors the organization query, swapping in service keys, service texts
            // and the service permission filter. Both project to the same result type, which lets
            // Concat merge them.
            var services = serviceRepository.Select()
                .Where(o => !o.InHistory && o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved && o.EndDate < DateTime.Now)
                .Where(PermissionsHelper.HasServicePermission(model.UserIdentity.Id, profiles))
                .Select(o => new TaskSearchEndTermResultModel
                {
                    ObjectTypeId = (int)ObjectTypeEnum.Service,
                    Id = new IdVersion() { Id = o.PkServiceId, Version = o.PkServiceVersion },
                    Organization = new IdVersion() { Id = o.FkOrganizationParentId, Version = o.FkOrganizationParentVersion },
                    Name = Convert.ToString(o.ServiceTexts.FirstOrDefault(e => e.Language == model.UserIdentity.Language).Name),
                    RecordStateTypeId = (int?)o.FkRecordStateTypeId,
                    RecordStateType = (o.FkRecordStateType != null ? o.FkRecordStateType.RecordStateTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name : null),
                    Code = o.Code,
                    UpdatedBy = o.FkUpdatedByNavigation.DisplayName ?? o.FkCreatedByNavigation.DisplayName,
                    StartDate = o.StartDate,
                    EndDate = o.EndDate
                });

            // The sort key is a property name given as a string and applies to the merged set, so
            // organizations and services are ordered together. The query is stored on QueryAsync
            // rather than run here.
            paging.QueryAsync = organizations.Concat(services).OrderBy(sortBy);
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
        // Unlike the other two searches, the default here sorts by the result's Name.
        if (string.IsNullOrEmpty(model.SortBy))
            sortBy = "Name";

        var paging = new PagingModel<TaskResultModel>(model.PageNumber, model.PageSize);
        await paging.ExecuteAsync(async () =>
        {
            // The helper is passed this service instance as well as the request, the profiles, the
            // sort key and the paging object.
            await FillTasksModelAsync(this, model, profiles, sortBy, paging);
        });

        return new GenericApiResponse
        {
            Code = ErrorCodes.Success,
            Description = string.Empty,
            Data = paging
        };
    }
}
