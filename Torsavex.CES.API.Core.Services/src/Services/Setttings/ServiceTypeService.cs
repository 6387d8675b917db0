/*
 * Manages service types and their per-language texts. It can search them with paging, get one by
 * id, create, update, soft-delete, and build an id/name list for filters. Search, get, update and
 * delete only see rows that are not deleted and are active, and return ResourceNotFound when no
 * such row matches. Reads use the repository's Select(), while update and delete load through
 * Get() before passing the same entity to UpdateAsync. Results go back in a GenericApiResponse
 * with an ErrorCodes value, except the filter list, which returns Filter items directly.
 */
#region using directives

using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Services.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Services.Settings;
using Microsoft.EntityFrameworkCore;

#endregion

namespace Torsavex.CES.API.Core.Services.Services.Setttings;

public class ServiceTypeService : IServiceTypesService
{
    private readonly IServiceTypeRepository serviceTypeRepository;

    public ServiceTypeService(IServiceTypeRepository serviceTypeRepository)
    {
        this.serviceTypeRepository = serviceTypeRepository;
    }

    public async Task<GenericApiResponse> SearchAsync(ServiceTypeSearchModel model)
    {
        var sortBy = model.SortBy;
        // When SortBy is null or empty, the string sort defaults to "ServiceTypeId desc", so the
        // newest ids come first.
        if (string.IsNullOrEmpty(model.SortBy)) sortBy = $"{nameof(ServiceTypeResultModel.ServiceTypeId)} desc";
        var paging = new PagingModel<ServiceTypeResultModel>(model.PageNumber, model.PageSize);

        // The callback only builds the query and assigns it to paging.QueryAsync; it makes no
        // database call itself, so the rows are read later from the paging model.
        await paging.ExecuteAsync(async () =>
        {
            await Task.Run(() =>
            {
                var query = serviceTypeRepository.Select().Include(x => x.ServiceTypeTexts).Where(x => !x.Deleted && x.Active);

                // A null or empty id list means no id filter, not "match nothing".
                if (model.ServiceTypeIds != null && model.ServiceTypeIds.Any()) query = query.Where(e => model.ServiceTypeIds.Contains(e.PkServiceTypeId));

                // Name and Description use a LIKE substring match against the caller's language
                // only, so a type whose name matches only in another language is excluded; when
                // both are given, both must match.
                if (!string.IsNullOrEmpty(model.Name)) query = query.Where(o => o.ServiceTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, $"%{model.Name}%")));
                if (!string.IsNullOrEmpty(model.Description)) query = query.Where(o => o.ServiceTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Description, $"%{model.Description}%")));

                // Texts are limited to the caller's language, so a type with no text in that
                // language still appears but with an empty Texts sequence.
                paging.QueryAsync = query.AsQueryable().Select(e => new ServiceTypeResultModel
                {
                    ServiceTypeId = e.PkServiceTypeId,
                    Texts = e.ServiceTypeTexts.Where(t => t.Language == model.UserIdentity.Language).Select(t => new TextModel
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    })
                })
                .OrderBy(sortBy);
            });
        });

        return new GenericApiResponse
        {
            Code = ErrorCodes.Ok,
            Description = string.Empty,
            Data = paging
        };
    }

    public async Task<GenericApiResponse> GetAsync(ServiceTypeGetModel model)
    {
        var entityData = await serviceTypeRepository.Select()
                                                .Include(x => x.ServiceTypeTexts)
                                                .FirstOrDefaultAsync(x => x.PkServiceTypeId == model.ServiceTypeId && !x.Deleted && x.Active);

        // A deleted or inactive type gives the same ResourceNotFound as a missing id.
        if (entityData == null) return new GenericApiResponse(ErrorCodes.ResourceNotFound);

        return new GenericApiResponse(ErrorCodes.Ok)
        {
            Data = new ServiceTypeResultModel
            {
                ServiceTypeId = entityData.PkServiceTypeId,
                Texts = entityData.ServiceTypeTexts.Select(t => new TextModel
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language
                })
            }
        };
    }

    public async Task<GenericApiResponse> CreateAsync(ServiceTypeCreateModel model)
    {
        // The header Name is copied from the English text.
        var entityData = new ServiceType
        {
            Name = model.Texts.FirstOrDefault(t => t.Language == LanguagesEnum.en.ToString()).Name,
        };

        // Texts whose Language is not a LanguagesEnum member name are dropped; for example "en" is
        // kept while "xx" is silently skipped, since Enum.IsDefined matches names exactly.
        entityData.ServiceTypeTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language)).Select(t => new ServiceTypeText
        {
            Name = t.Name,
            Description = t.Description,
            Language = t.Language
        }).ToList();

        entityData.FkCreatedBy = model.UserIdentity.Id;

        await serviceTypeRepository.AddAsync(entityData, true);

        // Data carries the PkServiceTypeId read from the entity after AddAsync has been awaited.
        return new GenericApiResponse(ErrorCodes.Ok) { Data = entityData.PkServiceTypeId };
    }

    public async Task<GenericApiResponse> UpdateAsync(ServiceTypeUpdateModel model)
    {
        var entityData = await serviceTypeRepository.Get()
                                                .Include(x => x.ServiceTypeTexts)
                                                .FirstOrDefaultAsync(x => x.PkServiceTypeId == model.ServiceTypeId && !x.Deleted && x.Active);

        if (entityData == null) return new GenericApiResponse(ErrorCodes.ResourceNotFound);

        // Each incoming text updates the stored text of the same language or adds a new one, and
        // stored languages not sent keep their values. If the same language appears twice, the
        // first adds the row, the second finds it, and the second's values win.
        foreach (var text in model.Texts)
        {
            var textData = entityData.ServiceTypeTexts.FirstOrDefault(t => t.Language == text.Language);
            if (textData == null)
            {
                textData = new ServiceTypeText
                {
                    Language = text.Language
                };
                entityData.ServiceTypeTexts.Add(textData);
            }

            textData.Name = text.Name;
            textData.Description = text.Description;
        }

        // Updated holds local server time, not UTC.
        entityData.Updated = DateTime.Now;
        entityData.FkUpdatedBy = model.UserIdentity.Id;

        await serviceTypeRepository.UpdateAsync(entityData);

        return GenericApiResponse.Ok;
    }
    public async Task<GenericApiResponse> DeleteAsync(ServiceTypeDeleteModel model)
    {
        var entityData = await serviceTypeRepository.Get()
                                                .Include(x => x.ServiceTypeTexts)
                                                .FirstOrDefaultAsync(x => x.PkServiceTypeId == model.ServiceTypeId && !x.Deleted && x.Active);

        if (entityData == null) return new GenericApiResponse(ErrorCodes.ResourceNotFound);

        // The row and its texts are kept and only flagged, so later get, update or delete calls on
        // this id return ResourceNotFound.
        entityData.Deleted = true;
        entityData.Updated = DateTime.Now;
        entityData.FkUpdatedBy = model.UserIdentity.Id;

        await serviceTypeRepository.UpdateAsync(entityData);

        return GenericApiResponse.Ok;
    }

    public async Task<List<Filter>> GetListAsync(ListModel model)
    {
        // An unknown language gives null rather than an empty list.
        if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang)) return null;

        // Only Deleted is checked here, so inactive types are listed too. Name is the text in the
        // requested language, or null when the type has none. Items are sorted by that name.
        return await serviceTypeRepository.Select()
                                    .Include(x => x.ServiceTypeTexts)
                                    .Where(o => !o.Deleted)
                                    .Select(e => new Filter
                                    {
                                        Id = e.PkServiceTypeId,
                                        Name = e.ServiceTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name,
                                    })
                                    .Distinct()
                                    .OrderBy(o => o.Name)
                                    .ToListAsync();
    }
}
