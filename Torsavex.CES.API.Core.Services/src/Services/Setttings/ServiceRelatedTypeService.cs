/*
 * Provides search, read, create, update, soft-delete and lookup-list operations for service
 * related types and their per-language texts, all through one repository. Search, get, update and
 * delete only see records that are not deleted and are active, while the lookup list filters on
 * the deleted flag alone. A missing record yields a GenericApiResponse carrying UknownError_333
 * instead of an exception. Search builds its filtered query inside a paging model and returns that
 * model as the response data.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Services.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Services.Settings;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Services.Setttings;

public class ServiceRelatedTypeService : IServiceRelatedTypesService
{
    private readonly IServiceRelatedTypeRepository serviceRelatedTypeRepository;

    public ServiceRelatedTypeService(IServiceRelatedTypeRepository serviceRelatedTypeRepository)
    {
        this.serviceRelatedTypeRepository = serviceRelatedTypeRepository;
    }

    public async Task<GenericApiResponse> SearchAsync(ServiceRelatedTypeSearchModel model)
    {
        // With no SortBy given, results sort by id descending, so the highest ids come first; any
        // supplied value is passed as a string to OrderBy unchanged.
        var sortBy = model.SortBy;
        if (string.IsNullOrEmpty(model.SortBy))
        {
            sortBy = nameof(ServiceRelatedTypeResultModel.ServiceRelatedTypeId) + " desc";
        }

        var paging = new PagingModel<ServiceRelatedTypeResultModel>(model.PageNumber, model.PageSize);
        // The delegate only builds the query and assigns it to paging.QueryAsync; the paging
        // model, not this method, is what gets returned as Data.
        await paging.ExecuteAsync(async () =>
        {
            var query = serviceRelatedTypeRepository.Select()
                .Include(x => x.ServiceRelatedTypeTexts)
                .Where(x => !x.Deleted && x.Active);

            // A null or empty id list means no id filter, not an empty result.
            if (model.ServiceRelatedTypeIds != null && model.ServiceRelatedTypeIds.Any())
            {
                query = query.Where(e => model.ServiceRelatedTypeIds.Contains(e.PkServiceRelatedTypeId));
            }

            if (!string.IsNullOrEmpty(model.Name))
            {
                // A type matches when any of its texts in the caller's language contains the term,
                // so Name "rep" matches a text named "Repair"; texts in other languages are
                // ignored.
                query = query.Where(o => o.ServiceRelatedTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, "%" + model.Name + "%")));
            }

            if (!string.IsNullOrEmpty(model.Description))
            {
                query = query.Where(o => o.ServiceRelatedTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Description, "%" + model.Description + "%")));
            }

            // Only texts in the caller's language are projected, so without a name or description
            // filter a type lacking such a text still appears with an empty Texts.
            paging.QueryAsync = query.AsQueryable().Select(e => new ServiceRelatedTypeResultModel
            {
                ServiceRelatedTypeId = e.PkServiceRelatedTypeId,
                Texts = e.ServiceRelatedTypeTexts.Where(t => t.Language == model.UserIdentity.Language)
                    .Select(t => new TextModel
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    })
            }).OrderBy(sortBy);
        });

        return new GenericApiResponse { Code = ErrorCodes.Ok, Description = string.Empty, Data = paging };
    }

    public async Task<GenericApiResponse> GetAsync(ServiceRelatedTypeGetModel model)
    {
        // Unlike search, a single read returns texts in every language.
        var find = await serviceRelatedTypeRepository.Select().Include(x => x.ServiceRelatedTypeTexts).FirstOrDefaultAsync(x => x.PkServiceRelatedTypeId == model.ServiceRelatedTypeId && !x.Deleted && x.Active);
        if (find == null)
        {
            return new GenericApiResponse(ErrorCodes.UknownError_333);
        }

        return new GenericApiResponse(ErrorCodes.Ok)
        {
            Data = new ServiceRelatedTypeResultModel
            {
                ServiceRelatedTypeId = find.PkServiceRelatedTypeId,
                Texts = find.ServiceRelatedTypeTexts.Select(t => new TextModel
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language
                })
            }
        };
    }

    public async Task<GenericApiResponse> CreateAsync(ServiceRelatedTypeCreateModel model)
    {
        // Name is taken from the first submitted text before the language check, while texts whose
        // Language is not a defined LanguagesEnum value are dropped from the stored texts.
        var entity = new ServiceRelatedType
        {
            Name = model.Texts.FirstOrDefault().Name,
            ServiceRelatedTypeTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language)).Select(t =>
                new ServiceRelatedTypeText
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language
                }).ToList(),
            FkCreatedBy = model.UserIdentity.Id
        };

        await serviceRelatedTypeRepository.AddAsync(entity, true);

        // The response carries the entity's key as it stands after AddAsync returns.
        return new GenericApiResponse(ErrorCodes.Ok) { Data = entity.PkServiceRelatedTypeId };
    }

    public async Task<GenericApiResponse> UpdateAsync(ServiceRelatedTypeUpdateModel model)
    {
        var entity =
            await serviceRelatedTypeRepository.Get().Include(x => x.ServiceRelatedTypeTexts).FirstOrDefaultAsync(x => x.PkServiceRelatedTypeId == model.ServiceRelatedTypeId && !x.Deleted && x.Active);

        if (entity == null)
        {
            return new GenericApiResponse(ErrorCodes.UknownError_333);
        }

        // Each submitted text is an upsert keyed on language: an existing text is overwritten, a
        // new language is added, and stored languages not in the model stay as they are. Two
        // entries for the same language end with the later one's values, since the first adds the
        // row the second then finds.
        foreach (var text in model.Texts)
        {
            var textEntity = entity.ServiceRelatedTypeTexts.FirstOrDefault(t => t.Language == text.Language);
            if (textEntity == null)
            {
                textEntity = new ServiceRelatedTypeText
                {
                    Language = text.Language,
                };
                entity.ServiceRelatedTypeTexts.Add(textEntity);
            }

            textEntity.Name = text.Name;
            textEntity.Description = text.Description;
        }

        // The update stamp uses local server time, not UTC.
        entity.Updated = DateTime.Now;
        entity.FkUpdatedBy = model.UserIdentity.Id;

        await serviceRelatedTypeRepository.UpdateAsync(entity);

        return GenericApiResponse.Ok;
    }

    public async Task<GenericApiResponse> DeleteAsync(ServiceRelatedTypeDeleteModel model)
    {
        var serviceRelatedType = await serviceRelatedTypeRepository.FirstOrDefaultAsync(x => x.PkServiceRelatedTypeId == model.ServiceRelatedTypeId && !x.Deleted && x.Active);
        if (serviceRelatedType == null)
        {
            return new GenericApiResponse(ErrorCodes.UknownError_333);
        }

        // Deletion only sets the flag and stamps; the row and its texts remain, and the
        // live-record filters elsewhere hide it.
        serviceRelatedType.Deleted = true;
        serviceRelatedType.Updated = DateTime.Now;
        serviceRelatedType.FkUpdatedBy = model.UserIdentity.Id;
        await serviceRelatedTypeRepository.UpdateAsync(serviceRelatedType);

        return GenericApiResponse.Ok;
    }

    public async Task<List<Filter>> GetListAsync(ListModel model)
    {
        // An undefined language returns null rather than an empty list.
        if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
        {
            return null;
        }

        // Inactive types are included here. A type with no text in the requested language gets a
        // null Name, and the list is ordered by Name.
        return await serviceRelatedTypeRepository.Select().Include(x => x.ServiceRelatedTypeTexts).Where(o => !o.Deleted).Select(e => new Filter
        {
            Id = e.PkServiceRelatedTypeId,
            Name = e.ServiceRelatedTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name
        }).Distinct().OrderBy(o => o.Name).ToListAsync();
    }
}
