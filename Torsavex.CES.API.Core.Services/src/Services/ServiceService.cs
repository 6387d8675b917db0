using System.Linq.Expressions;

using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Functions;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Data.Procedures;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Services;
using Torsavex.CES.API.Core.Domain.Models.TreeView;
using Torsavex.CES.API.Core.Services.Interfaces.Duplicates;
using Torsavex.CES.API.Core.Services.Interfaces.ElasticSearch;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using Torsavex.CES.API.Core.Services.TreeView;

using LinqKit;

using Microsoft.EntityFrameworkCore;


namespace Torsavex.CES.API.Core.Services.Services;

public partial class ServiceService :
    IServiceService
{
    private readonly Data.Interfaces.Services.IServiceRepository serviceRepository;
    private readonly IFnSequenceRepository fnSequenceRepository;
    private readonly IDuplicateService duplicateService;
    private readonly IElasticSearchService elasticSearchService;
    private readonly ISpHierarchicalRepository spHierarchicalRepository;

    public ServiceService(
        Data.Interfaces.Services.IServiceRepository serviceRepository,
        IFnSequenceRepository fnSequenceRepository,
        IDuplicateService duplicateService,
        IElasticSearchService elasticSearchService,
        ISpHierarchicalRepository spHierarchicalRepository)
    {
        this.serviceRepository = serviceRepository;
        this.fnSequenceRepository = fnSequenceRepository;
        this.duplicateService = duplicateService;
        this.elasticSearchService = elasticSearchService;
        this.spHierarchicalRepository = spHierarchicalRepository;
    }

    public async Task<string> GenerateNewCode(bool external = false)
    {
        var codeN = await serviceRepository.Select().MaxAsync(x => (int?)x.PkServiceId) ?? 0;

        return $"COD-AZ{(external ? "-EXT" : "")}-SRV-{++codeN:0000000000}";
    }

    public async Task<GenericApiResponse> SearchAsync(ServiceSearchModel model)
    {
        var (error, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
        if (error != ErrorCodes.None)
        {
            return new GenericApiResponse(ErrorCodes.UserProfilesNotFound);
        }

        var sortBy = model.SortBy;

        if (string.IsNullOrEmpty(model.SortBy))
        {
            sortBy = "Code Desc";
        }
        var paging = new PagingModel<ServiceResultModel>(model.PageNumber, model.PageSize);

        await paging.ExecuteAsync(() => SearchSimpleAsync(model, paging, profiles, sortBy));

        return new GenericApiResponse
        {
            Code = ErrorCodes.None,
            Description = string.Empty,
            Data = paging
        };
    }

    public async Task<GenericApiResponse> CreateAsync(ServiceCreateModel model)
    {
        int serviceId = await fnSequenceRepository.GetNextValueAsync("service_sequence");

        var service = new Data.Entities.Services.Service
        {
            PkServiceId = serviceId,
            PkServiceVersion = 1,
            Code = await GenerateNewCode(),
            Name = model.Texts?.FirstOrDefault(t => t.Language == LanguagesEnum.pt.ToString())?.Name ?? null,
            FkRecordStateTypeId = (int)RecordStateTypeEnum.Draft,
            ServiceTexts = model.Texts?.Select(t => new Data.Entities.Services.ServiceText()
            {
                Language = t.Language,
                Name = t.Name,
                Description = t.Description,
                Abreviation = t.Abreviation,
                ServiceProcedure = t.ServiceProcedure,
                VersionComments = t.VersionComments,
            })?.ToList() ?? null,
            StartDate = model.StartDate,
            FkCreatedBy = model.UserIdentity.Id,

            FkOrganizationParentId = model.Organization?.Id,
            FkOrganizationParentVersion = model.Organization?.Version,

            ServiceVirtual = new Data.Entities.Services.ServiceVirtual(),
            ServiceSupport = new Data.Entities.Services.ServiceSupport()
        };


        await serviceRepository.AddAsync(service, saveChanges: true);

        if (model.Organization?.Id != null && model.Organization?.Version != null)
        {
            service.ServicesOrganizations.Add(
                new Data.Entities.Services.ServicesOrganization
                {
                    FkServiceId = service.PkServiceId,
                    FkServiceVersion = service.PkServiceVersion,
                    FkOrganizationParentId = model.Organization.Id.Value,
                    FkOrganizationParentVersion = model.Organization.Version.Value,
                    FkRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                    FkParentRecordStateTypeId = (int)RecordStateTypeEnum.Approved,
                    CreatedDate = DateTime.Now
                });

            await serviceRepository.UpdateAsync(service);
        }

        return new GenericApiResponse(ErrorCodes.None)
        {
            Data = new { ServiceId = service.PkServiceId, ServiceVersion = service.PkServiceVersion, Code = service.Code },
        };
    }

    public async Task<GenericApiResponse> DeleteAsync(ServiceDeleteModel model)
    {
        var service = await serviceRepository.Get()
            .Include(x => x.FkOrganizationParent)
            .Include(x => x.ServiceTexts)
            .Include(x => x.ServicesPointsOfCares)
            .Include(x => x.Recipients)
            .Include(x => x.ServiceVirtual)
            .Include(x => x.ServiceSupport)
            .Include(x => x.ServicesOrganizations)
            .Include(x => x.ServicesPointsOfCares)
            .Where(x => x.PkServiceId == model.ServiceId && x.PkServiceVersion == model.ServiceVersion && !x.Deleted && x.Active && !x.InHistory)
            .FirstOrDefaultAsync();

        if (service == null)
        {
            return new GenericApiResponse(ErrorCodes.ServiceNotFound);
        }

        if (service.FkRecordStateTypeId != (int)RecordStateTypeEnum.Draft)
        {
            return new GenericApiResponse(ErrorCodes.ServiceMustBeDraft);
        }

        var permResponse = await PermissionsHelper.CheckPermission(model.UserIdentity, service.FkOrganizationParent?.PkOrganizationId ?? 0, (int)Domain.Enums.Action.Create);
        if (permResponse.Code != ErrorCodes.Ok) return permResponse;

        await serviceRepository.DeleteAsync(service);

        return GenericApiResponse.Ok;
    }

    public async Task<GenericApiResponse> GetHistoryAsync(ServiceGetHistoryModel model)
    {
        var (error, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
        if (error != ErrorCodes.None)
        {
            return new GenericApiResponse(ErrorCodes.UserProfilesNotFound);
        }

        var query = serviceRepository.Select().Where(x =>
            x.PkServiceId == model.ServiceId &&
            x.ApprovedDate != null &&
            !x.Deleted &&
            x.Active);

        var response = new GenericApiResponse(ErrorCodes.None);

        response.Data = await query.AsQueryable().Select(o => new ServiceGetHistoryResultModel
        {
            ServiceId = o.PkServiceId,
            ServiceVersion = o.PkServiceVersion,
            ServiceApprovedDate = (DateTime)o.ApprovedDate!
        }).ToListAsync();

        return response;
    }

    public async Task<GenericApiResponse> CloneAsync(ServiceCloneModel model)
    {
        var serv = await CreateDraftFrom(new IdVersion(model.ServiceId, model.ServiceVersion), model.UserIdentity.Id, true);

        if (serv == null)
        {
            return new GenericApiResponse(ErrorCodes.ServiceNotFound);
        }

        return new GenericApiResponse(ErrorCodes.None)
        {
            Data = new { Id = serv.PkServiceId, Version = serv.PkServiceVersion, Code = serv.Code },
        };
    }

    public async Task<GenericApiResponse> GetTreeBranchAsync(IdVersion service)
    {
        var ids = new List<TreeViewIdResultModel>();

        var serv = await serviceRepository.Select().FirstOrDefaultAsync(s => s.PkServiceId == service.Id && s.PkServiceVersion == service.Version);
        if (serv == null)
        {
            return new GenericApiResponse(ErrorCodes.ServiceNotFound);
        }

        var parents = await spHierarchicalRepository.GetReverseTreeViewAsync(serv.FkOrganizationParentId, serv.FkOrganizationParentVersion);

        foreach (var row in parents)
        {
            if (row.FKRecordStateTypeId == (int)RecordStateTypeEnum.PendingApproval)
            {
                continue;
            }

            var indexAModif = TreeViewService.FindId(ids, row.FkOrganizationParentId, row.FkOrganizationParentVersion);
            var elementoAModif = TreeViewService.FindId(indexAModif?.Children ?? ids, row.PkOrganizationId, row.PkOrganizationVersion);

            if (elementoAModif == null)
            {
                elementoAModif = new TreeViewIdResultModel
                {
                    Id = row.PkOrganizationId,
                    Version = row.PkOrganizationVersion,
                    Children = new List<TreeViewIdResultModel>()
                };
            }

            if (indexAModif != null)
            {
                if (!indexAModif.Children.Contains(elementoAModif))
                {
                    indexAModif.Children.Add(elementoAModif);
                }
            }
            else
            {
                ids.Add(elementoAModif);
            }
        }

        var node = new TreeViewIdResultModel
        {
            Id = serv.PkServiceId,
            Version = serv.PkServiceVersion
        };

        var parentNode = TreeViewService.FindId(ids, serv.FkOrganizationParentId, serv.FkOrganizationParentVersion);
        if (parentNode != null)
        {
            parentNode.Children.Add(node);
        }
        else
        {
            ids.Add(node);
        }

        return new GenericApiResponse
        {
            Data = ids.FirstOrDefault()
        };
    }

    #region private
    private async Task<(bool IsValid, string? UnvalidField)> ValidateService(Data.Entities.Services.Service? service)
    {
        if (service == null)
        {
            return (false, "Service object is null");
        }

        if (service.FkServiceTypeId == null)
        {
            return (false, "Service Type Id is null");
        }

        if (service.FkOrganizationParent?.FkRecordStateTypeId != (int)RecordStateTypeEnum.Approved)
        {
            return (false, "Organization Parent must be a published object");
        }

        if (!service.StartDate.HasValue)
        {
            return (false, "Start Date is null");
        }

        if (service.StartDate.Value < service.FkOrganizationParent?.StartDate.Value)
        {
            return (false, "Start Date cannot be inferior than Organization StartDate");
        }

        if (service.EndDate.HasValue && service.EndDate.Value <= service.StartDate.Value)
        {
            return (false, "End Date cannot be inferior or equal than Organization StartDate");
        }

        if (service.ServiceVirtual != null && service.ServiceVirtual.Virtual && string.IsNullOrEmpty(service.ServiceVirtual.Url))
        {
            return (false, "Service Virtual Url is null or empty");
        }

        if (service.ServiceSupport != null && service.ServiceSupport.StateSupport && string.IsNullOrEmpty(service.ServiceSupport.Url))
        {
            return (false, "Service Support Url is null or empty");
        }

        return (true, string.Empty);
    }

    private async Task<bool> ValidateForExtinction(Data.Entities.Services.Service service)
    {
        return true;
    }
    #endregion
}
