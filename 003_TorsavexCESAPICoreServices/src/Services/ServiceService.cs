using System.Linq.Expressions;

using Torsavex.CES.API.Core.Data.Entities.History;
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
using Torsavex.CES.API.Core.Email.Models;
using Torsavex.CES.API.Core.Services.Interfaces.Duplicates;
using Torsavex.CES.API.Core.Services.Interfaces.ElasticSearch;
using Torsavex.CES.API.Core.Services.Interfaces.Services;
using Torsavex.CES.API.Core.Services.TreeView;
using Torsavex.CES.API.Core.Services.Utils;
using Torsavex.CES.API.ElasticSearch.Models.Services;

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

        await paging.ExecuteAsync(() =>
         elasticSearchService.SearchAsync(new ESSearchModel()
         {
             FkRecordStateTypeIds = model.FkRecordStateTypeIds,
             Name = model.Name,
             Description = model.Description,
             Code = model.Code,
             PageIndex = paging.PageNumber,
             PageSize = paging.PageSize,
             SortBy = sortBy,
             Language = model.Language,

             UserId = model.UserIdentity.Id.ToString()
         }));

        return new GenericApiResponse
        {
            Code = ErrorCodes.None,
            Description = string.Empty,
            Data = paging
        };
    }

    public async Task<GenericApiResponse> GetAsync(ServiceGetModel model)
    {
        var (error, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
        if (error != ErrorCodes.None)
        {
            return new GenericApiResponse(ErrorCodes.UserProfilesNotFound);
        }


        if (!model.Version.HasValue)
        {
            var lastVersion = await (from x in serviceRepository.Select()
                                     where x.PkServiceId == model.Id && x.VerifyCode == "OK"
                                     select x.PkServiceVersion)
                                 .OrderByDescending(x => x)
                                 .FirstOrDefaultAsync();
            if (lastVersion == 0)
            {
                return new GenericApiResponse(ErrorCodes.ServiceNotFound);
            }

            model.Version = lastVersion;
        }

        var result = await (from x in serviceRepository.Select()
                             .Include(x => x.FkRecordState)

                             .Include(x => x.FkCreatedByNavigation)
                             .ThenInclude(x => x.Person)

                             .Include(x => x.FkCreatedByNavigation)
                             .ThenInclude(x => x.User)

                             .Include(x => x.FkCurrentOwnerNavigation)
                             .ThenInclude(x => x.Person)

                             .Include(x => x.FkCurrentOwnerNavigation)
                             .ThenInclude(x => x.User)

                             .Include(x => x.FkLastChangeByNavigation)
                             .ThenInclude(x => x.Person)

                             .Include(x => x.FkLastChangeByNavigation)
                             .ThenInclude(x => x.User)

                             .Include(x => x.ServiceTexts)

                             .Include(x => x.FkOrganizationParent)
                             .ThenInclude(x => x.ModulesOrganization)
                             .AsNoTracking()

                            .Include(x => x.CesSclCessationReason)
                            .Where(x => x.PkServiceId == model.Id && x.PkServiceVersion == model.Version &&
                        !x.Deleted)

                         select new ServiceResultModel
                         {
                             Id = x.PkServiceId,
                             Version = x.PkServiceVersion,
                             FkRecordStateTypeId = x.FkRecordStateTypeId,
                             FkRecordStateTypeDescription = model.Language == LanguagesEnum.en.ToString() ? x.FkRecordState.DescriptionEn : x.FkRecordState.Description,
                             Code = x.Code,
                             StartDate = x.StartDate,
                             EndDate = x.EndDate,
                             MessageError = x.MessageError,
                             OrganizationParentId = x.FkOrganizationParentId,
                             OrganizationParentVersion = x.FkOrganizationParentVersion,
                             OrganizationParentDescription = (model.Language == LanguagesEnum.en.ToString() ? x.FkOrganizationParent.Name : x.FkOrganizationParent.NameAlt),
                             ApprovedName = x.FkApprovedByNavigation.Name,
                             ApprovedDate = x.ApprovedDate,
                             Migrated = x.Migrated,
                             IsLifeEvent = x.IsLifeEvent,
                             Moderation = x.FkOrganizationParent.ModulesOrganization.FirstOrDefault(m => m.ModuleId == 2) != null,
                             NextVersionId = x.FkNextVersionId,
                             NextVersionVersion = x.FkNextVersionVersion,
                             Owner = x.FkOwner,
                             Cessationcause = x.FkSclCessationReason,
                             CessationDetails = x.AdditionalDetailsReason,
                             InterruptionStatus = x.FkCurrentSuspendedState,
                             InterruptionStatusStartDate = x.CurrentSuspendedStateStartDate,
                             CessationStartDate = x.CessationStartDate,
                             DataLine = new DataLineModel(x.FkCreatedBy,
                                                        x.FkCreatedByNavigation != null
                                                            ? x.FkCreatedByNavigation.Username
                                                            : string.Empty,
                                                        x.CreatedDate,
                                                        x.FkOwner,
                                                        x.FkCurrentOwnerNavigation != null
                                                            ? x.FkCurrentOwnerNavigation.Username
                                                            : string.Empty,
                                                        x.FkLastChangeBy,
                                                        x.FkLastChangeByNavigation != null
                                                            ? x.FkLastChangeByNavigation.Username
                                                            : string.Empty,
                                                        x.LastChangeDate),
                         }).FirstOrDefaultAsync();

        if (result == null)
        {
            return new GenericApiResponse(ErrorCodes.ServiceNotFound);
        }

        return new GenericApiResponse
        {
            Code = ErrorCodes.None,
            Description = string.Empty,
            Data = result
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
            FkRecordStateTypeId = (int)MessageTypeEnum.Draft,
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
                    FkRecordStateTypeId = (int)MessageTypeEnum.Published,
                    FkParentRecordStateTypeId = (int)MessageTypeEnum.Published,
                    CreatedDate = DateTime.Now
                });

            await serviceRepository.UpdateAsync(service);
        }

        return new GenericApiResponse(ErrorCodes.None)
        {
            Data = new { Id = service.PkServiceId, Version = service.PkServiceVersion, Code = service.Code },
        };
    }

    public async Task<GenericApiResponse> UpdateAsync(ServiceUpdateModel model)
    {
        var service = await serviceRepository.Get()
            .Include(x => x.FkOrganizationParent)
            .Include(x => x.ServiceTexts)
            .Include(x => x.ServicesPointsOfCares)
            .Include(x => x.Recipients)
            .Where(x =>
                x.PkServiceId == model.Id &&
                x.PkServiceVersion == model.Version &&
                !x.Deleted &&
                x.Active &&
                !x.InHistory)
            .FirstOrDefaultAsync();

        if (service == null)
        {
            return new GenericApiResponse(ErrorCodes.ITEMNOTFOUND, MessageCatalog.ObjectNotFoundMessage, null);
        }

        if (service.FkRecordStateTypeId != (int)MessageTypeEnum.Draft)
        {
            return new GenericApiResponse(ErrorCodes.ServiceNotDraft);
        }

        if (model.FkRecordStateTypeId == (int)MessageTypeEnum.Published)
        {
            var isValid = await ValidateService(service);
            if (!isValid.IsValid)
            {
                return new GenericApiResponse(ErrorCodes.FIELDVALIDATIONERROR, isValid.UnvalidField);
            }
        }

        service.ServiceTexts.Merge(
            model.Texts ?? Enumerable.Empty<ServiceTextsModel>(),
            x => x.ServiceTextId,
            x => x.PkTextId ?? 0, (dbItem, modelItem) =>
            {
                dbItem.Name = modelItem.Name;
                dbItem.Description = modelItem.Description;
                dbItem.Abreviation = modelItem.Abreviation;
                dbItem.ServiceProcedure = modelItem.ServiceProcedure;
                dbItem.VersionComments = modelItem.VersionComments;

                return dbItem;
            });

        if (model.ProductionUnits != null)
        {
            if (model.ProductionUnits.Any(a => a == 1))
            {
                service.ServicesPointsOfCares.UpdateRange
                (s => s.FkProductionUnit == 1,
                 s =>
                {
                    s.ProductionUnitAttributeDescription = null;
                    s.FkProductionUnitAttribute = null;
                });
                service.ServicesPointsOfCares.Clear();

                service.ServicesPointsOfCares.Add(
                    new Data.Entities.Services.ServicesPointsOfCare()
                    {
                        FkProductionUnit = 1,
                        FkProductionUnitAttribute = null,
                        CreatedBy = model.UserIdentity.Id,
                        CreatedDate = DateTime.Now
                    });
                service.ProductionUnitDescription = model.ProductionUnitsDesc;

            }
            else if (!model.ProductionUnits.Any(a => a == 1))
            {
                for (int index = 0; index < model.ProductionUnits.Count; index++)
                {
                    if (!service.ServicesPointsOfCares.Any(a => a.FkProductionUnit == model.ProductionUnits[index] &&
                    a.FkProductionUnitAttribute == (model.ProductionUnitsAttributes != null ? model.ProductionUnitsAttributes[index] : null)))
                    {
                        service.ServicesPointsOfCares.Add(
                        new Data.Entities.Services.ServicesPointsOfCare()
                        {
                            FkProductionUnit = model.ProductionUnits[index],
                            FkProductionUnitAttribute = model.ProductionUnitsAttributes != null ? model.ProductionUnitsAttributes[index] : null,
                            CreatedBy = model.UserIdentity.Id,
                            CreatedDate = DateTime.Now
                        });
                    }
                }
                service.ServicesPointsOfCares.DeleteRange(
                    a => !model.ProductionUnits.Contains((int)a.FkProductionUnit) ||
                model.ProductionUnits.IndexOf((int)a.FkProductionUnit) == -1
                    ? a.FkProductionUnitAttribute
                    : !a.FkProductionUnitAttribute.HasValue ? null
                    : !model.ProductionUnitsAttributes.Contains((int)a.FkProductionUnitAttribute)
                    ? a.FkProductionUnitAttribute
                    : model.ProductionUnitsAttributes[model.ProductionUnits.IndexOf((int)a.FkProductionUnit)] != a.FkProductionUnitAttribute
                    ? a.FkProductionUnitAttribute
                    : null);
                service.ProductionUnitDescription = model.ProductionUnitsDesc;
            }
        }
        else
        {
            service.ServicesPointsOfCares.UpdateRange
                (s => s.FkProductionUnit == 1,
                 s =>
                {
                    s.ProductionUnitAttributeDescription = null;
                    s.FkProductionUnitAttribute = null;
                    s.FkProductionUnit = null;
                });
        }


        if (model.Organizations != null)
        {
            service.ServicesOrganizations.DeleteRange(x => !x.DoesntApply);

            foreach (var organization in model.Organizations)
            {
                var newOne = await serviceRepository.Context.Set<Data.Entities.Services.ServicesOrganization>()
                    .FirstOrDefaultAsync(x =>
                        x.FkOrganizationParentId == organization.Id &&
                        x.FkOrganizationParentVersion == organization.Version &&
                        x.FkServiceId == service.PkServiceId &&
                        x.FkServiceVersion == service.PkServiceVersion);

                if (newOne == null)
                {
                    newOne = new Data.Entities.Services.ServicesOrganization
                    {
                        FkOrganizationParentId = organization.Id!.Value,
                        FkOrganizationParentVersion = organization.Version!.Value,
                        FkServiceId = service.PkServiceId,
                        FkServiceVersion = service.PkServiceVersion,
                        CreatedBy = model.UserIdentity.Id,
                        FkRecordStateTypeId = (int)MessageTypeEnum.Published,
                        FkParentRecordStateTypeId = (int)MessageTypeEnum.Published,
                        CreatedDate = DateTime.Now
                    };

                    serviceRepository.Context.Set<Data.Entities.Services.ServicesOrganization>().Add(newOne);

                    continue;
                }

                if ((newOne != null && newOne.DontDelete) ||
                    model.Organizations.Any(a => a.Id == (short)newOne.FkOrganizationParentId))
                {
                    continue;
                }
                await serviceRepository.Context.Set<Data.Entities.Services.ServicesOrganization>()
                    .Where(a =>
                        a.FkOrganizationParentId == newOne.FkOrganizationParentId &&
                        a.FkOrganizationParentVersion == newOne.FkOrganizationParentVersion &&
                        a.FkServiceId == newOne.FkServiceId &&
                        a.FkServiceVersion == newOne.FkServiceVersion)
                    .DeleteFromQueryAsync();
            }
        }

        service.StartDate = model.StartDate;
        service.EndDate = model.EndDate;
        service.FkLastChangeBy = model.UserIdentity.Id;
        service.LastChangeDate = DateTime.Now;
        service.FkOrganizationParentId = model.Organization?.Id;
        service.FkOrganizationParentVersion = model.Organization?.Version;
        service.MessageError = null;
        service.Migrated = model.Migrated;
        service.DataOrigin = model.DataOrigin;
        service.FkEntityId = (byte)model.EntityId;

        if (service.FkCessationTypeId != (CessationTypeEnum?)model.CessationTypeId)
        {
            service.ServicesPointsOfCares.UpdateRange(s => true,
                 s =>
                {
                    s.ProductionUnitAttributeDescription = null;
                    s.FkProductionUnitAttribute = null;
                    s.FkProductionUnit = null;
                    s.OrganizationAttributeDescription = null;
                    s.FkOrganizationAttribute = null;
                    s.OrganizationAttributeComments = null;

                });
            service.ServicesOrganizations.DeleteRange(x => true);

            service.ProductionUnitDescription = null;
            service.ProductionUnitAttributeComments = null;
        }

        service.FkCessationTypeId = model.CessationTypeId != null ? (CessationTypeEnum)model.CessationTypeId : null;

        if (service.StartDate.HasValue && service.StartDate.Value > DateTime.UtcNow)
        {
            return new GenericApiResponse(ErrorCodes.StartDateCanNotBeAfterCurrentDate, MessageCatalog.StartDateCanNotBeAfterCurrentDateMessage, null);
        }

        if (service.EndDate.HasValue && service.EndDate.Value > DateTime.UtcNow)
        {
            return new GenericApiResponse(ErrorCodes.EndDateCanNotBeAfterCurrentDate, MessageCatalog.EndDateCanNotBeAfterCurrentDateMessage, null);
        }

        await serviceRepository.UpdateAsync(service);

        if (model.FkRecordStateTypeId == (int)MessageTypeEnum.Published)
        {
            var serviceTexts = await serviceRepository.Context.Set<Data.Entities.Services.ServiceText>()
                .Include(x => x.Service.ServiceSupport)
                .Include(x => x.Service.ServiceVirtual)
                .Include(x => x.Service.ServicesOrganizations)
                .Include(x => x.Service.ServicesPointsOfCares)
                .AsNoTracking()
                .Where(x => x.FkServiceId == model.Id && x.FkServiceVersion == model.Version)
                .ToListAsync();


            foreach (var serviceText in serviceTexts)
            {
                await elasticSearchService.UpdateServiceIndexAsync((int)serviceText.FkServiceId, new[] { (int)Enum.Parse<LanguagesEnum>(serviceText.Language) });
            }
        }

        return GenericApiResponse.Ok;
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

        if (service.FkRecordStateTypeId != (int)MessageTypeEnum.Draft)
        {
            return new GenericApiResponse(ErrorCodes.ServiceMustBeDraft);
        }

        await serviceRepository.DeleteAsync(service);

        return GenericApiResponse.Ok;
    }

    public async Task<GenericApiResponse> ChangeStateAsync(ServiceChangeStateModel model, bool OverridePermission = false)
    {
        var serv = await serviceRepository.Select()
            .Include(x => x.FkOrganizationParent)
            .Include(x => x.ModulesService)
            .Include(x => x.ServiceTexts)
            .Include(x => x.ServicesPointsOfCares)
            .Include(x => x.Recipients)
            .Include(x => x.ServiceVirtual)
            .Include(x => x.ServiceSupport)
            .Where(x => x.PkServiceId == model.ServiceId && x.PkServiceVersion == model.ServiceVersion && !x.Deleted && x.Active && !x.InHistory)
            .FirstOrDefaultAsync();

        if (serv == null)
        {
            return new GenericApiResponse(ErrorCodes.ServiceNotFound);
        }

        if (serv.FkRecordStateTypeId == model.FkRecordStateTypeId)
        {
            return new GenericApiResponse(ErrorCodes.RecordAlreadyInStatus);
        }

        if (!model.Status.IsValidStatus())
        {
            return new GenericApiResponse(ErrorCodes.RecordStateDoesntExist, MessageCatalog.GetMessage(ErrorCodes.RecordStateDoesntExist), null);
        }

        var origMessageTypeEnum = (MessageTypeEnum)serv.FkRecordStateTypeId;

        if (!OverridePermission)
        {
            switch (origMessageTypeEnum, model.Status)
            {
                case (MessageTypeEnum.Draft, MessageTypeEnum.WaitingForApproval):
                case (MessageTypeEnum.WaitingForApproval, MessageTypeEnum.Draft):
                case (MessageTypeEnum.WaitingForApproval, MessageTypeEnum.Approved):
                case (MessageTypeEnum.WaitingForApproval, MessageTypeEnum.Rejected):
                    if (!serv.FkOrganizationParent.ModulesOrganization.Any(x => x.ModuleId == 2))
                    {
                        return new GenericApiResponse(ErrorCodes.Unauthorized);
                    }
                    break;
                case (MessageTypeEnum.Rejected, MessageTypeEnum.Draft):
                case (MessageTypeEnum.Approved, MessageTypeEnum.Published):
                    if (!serv.FkOrganizationParent.ModulesOrganization.Any(x => x.ModuleId == 1))
                    {
                        return new GenericApiResponse(ErrorCodes.Unauthorized);
                    }
                    break;
                default:
                    return new GenericApiResponse(ErrorCodes.Unauthorized);
            }

            var isValid = true;
            string errorDescription = string.Empty;

            //ao passar de draft para waitingForApproval ou Published, validar campos obrigatorios
            if (model.Status == MessageTypeEnum.WaitingForApproval || model.Status == MessageTypeEnum.Published)
            {
                (isValid, errorDescription) = await ValidateService(serv);
                serv.MessageError = null;
            }
            //ao passar de waitingForApproval para Rejected, gravar a mensagem de erro na tabela se esta for enviada
            else if (origMessageTypeEnum == MessageTypeEnum.WaitingForApproval && model.Status == MessageTypeEnum.Rejected)
            {
                serv.MessageError = model.MessageError;
            }

            if (!isValid)
            {
                return new GenericApiResponse(ErrorCodes.FIELDVALIDATIONERROR, errorDescription);
            }
        }

        serv.FkRecordStateTypeId = (int)model.Status;
        if (model.Status == MessageTypeEnum.Approved)
        {
            serv.ApprovedDate = DateTime.UtcNow;
        }

        await serviceRepository.UpdateAsync(serv);

        if (serv.FkRecordStateTypeId == (int)MessageTypeEnum.Published)
        {
            await elasticSearchService.UpdateServiceIndexAsync((int)serv.PkServiceId, model.languages?.Select(a => (int)a).ToArray());
        }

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

    public async Task<List<Filter>> GetListAsync(ListModel model)
    {
        var listObject = new List<Filter>();

        var (error, profiles) = await CacheManager.GetUserProfiles($"{model.UserIdentity.Id}{model.UserIdentity.Username}");
        if (error != ErrorCodes.None)
        {
            return listObject;
        }

        if (model.ListType == ListTypeEnum.Users)
        {
            listObject = await serviceRepository.GetUsernamesAsync(model.Username, profiles.IsAdmin() || model.ListEmptyUsers);
        }
        else if (model.ListType == ListTypeEnum.Roles)
        {
            return listObject;
        }

        return listObject;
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
            if (row.FKRecordStateTypeId == (int)MessageTypeEnum.WaitingForApproval)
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

        if (ids.Any())
        {
            TreeViewService.FindId(ids, serv.FkOrganizationParentId, serv.FkOrganizationParentVersion).Children.Add(node);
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

        if (service.FkOrganizationParent?.FkRecordStateTypeId != (int)MessageTypeEnum.Published)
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
