/*
 * Manages refusal types, which are settings records with one name and description per language,
 * through a repository: paged search, single fetch, create, update, soft delete and a lookup list.
 * Search, fetch, update and delete only see rows that are not deleted and are active, while the
 * lookup list filters on the deleted flag alone. Most operations wrap their result in a
 * GenericApiResponse carrying an error code, but the lookup list returns its filters directly.
 * Deleting only sets a flag, so later fetches, updates and deletes report the type as not found.
 */
using System.Linq.Expressions;
using Torsavex.CES.API.Core.Data.Entities.RefusalTypes;
using Torsavex.CES.API.Core.Data.Interfaces.RefusalTypes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.RefusalTypes;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Setttings;

public class RefusalTypesService : IRefusalTypesService
{
    private readonly IRefusalTypeRepository refusalTypeRepository;
    public RefusalTypesService(IRefusalTypeRepository refusalTypeRepository)
    {
        this.refusalTypeRepository = refusalTypeRepository;
    }

    public async Task<GenericApiResponse> SearchAsync(RefusalTypeSearchModel model)
    {
        var sortBy = model.SortBy;
        // The fallback sort is applied after projection, so it names a RefusalTypeResultModel
        // property rather than the entity key.
        if (string.IsNullOrEmpty(model.SortBy))
        {
            sortBy = "RefusalTypeId desc";
        }
        
        var paging = new PagingModel<RefusalTypeResultModel>(model.PageNumber, model.PageSize);

        // The callback only builds the query and assigns it to paging.QueryAsync, and the paging
        // model itself becomes the response data.
        await paging.ExecuteAsync(async () =>
        {
            var query = refusalTypeRepository.Select()
                .Include(x => x.RefusalTypeTexts)
                .Where(x => !x.Deleted && x.Active);

            // A null or empty id list means no id filter, not an empty result.
            if (model.RefusalTypeIds != null && model.RefusalTypeIds.Any())
            {
                query = query.Where(e => model.RefusalTypeIds.Contains(e.PkRefusalTypeId));
            }

            if (!string.IsNullOrEmpty(model.Name))
            {
                // The name match looks only at the text in the caller's language, as a substring
                // match: "ab" becomes the pattern "%ab%", so a type with no text in that language
                // never matches.
                query = query.Where(o => o.RefusalTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, "%" + model.Name + "%")));
            }

            // Name and Description come from the caller's language text; without a name filter,
            // types lacking that language are still listed. Ordering runs on the projected model,
            // so a client-supplied sort must use its property names.
            paging.QueryAsync = query.AsQueryable()
                .Select(e => new RefusalTypeResultModel()
                {
                    RefusalTypeId = e.PkRefusalTypeId,
                    Name = e.RefusalTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                    Description = e.RefusalTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Description
                })
                .OrderBy(sortBy);
        });
            
        return new GenericApiResponse()
        {
            Code = ErrorCodes.Success,
            Description = string.Empty,
            Data = paging
        };
    }
    
    public async Task<GenericApiResponse> GetAsync(RefusalTypeGetModel model)
    {
        // The texts are included so that every language version is returned, not just the
        // caller's.
        var refusalEntry = await refusalTypeRepository.Select()
            .Include(x => x.RefusalTypeTexts)
            .FirstOrDefaultAsync(x => x.PkRefusalTypeId == model.RefusalTypeId && !x.Deleted && x.Active);
            
        
        if (refusalEntry is null){
            return new GenericApiResponse(ErrorCodes.RefusalTypesNotFound);
        }
            
        return new GenericApiResponse(ErrorCodes.Success)
        {
            Data = new RefusalTypeGetResultModel()
            {
                RefusalTypeId = refusalEntry.PkRefusalTypeId,
                Texts = refusalEntry.RefusalTypeTexts.Select(t => new RefusalTypeTextModel()
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language
                })
            }
        };
    }
    
    public async Task<GenericApiResponse> CreateAsync(RefusalTypeCreateModel model)
    {
        // The entity Name copies the first submitted text, even if its language is later dropped;
        // texts whose Language is not a defined LanguagesEnum value are not stored.
        var refusalType = new RefusalType(){
            Name = model.Texts.FirstOrDefault().Name,
            RefusalTypeTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language)).Select(t => new RefusalTypeText(){
                Name = t.Name,
                Description = t.Description,
                Language = t.Language
            }).ToList(),
            FkCreatedBy = model.UserIdentity.Id,
        };
        
        await refusalTypeRepository.AddAsync(refusalType, true);
        
        return new GenericApiResponse(ErrorCodes.Success)
        {
            Data = refusalType.PkRefusalTypeId
        };
    }
    
    public async Task<GenericApiResponse> UpdateAsync(RefusalTypeUpdateModel model)
    {
        var refusalType = await refusalTypeRepository.Get()
            .Include(x => x.RefusalTypeTexts)
            .FirstOrDefaultAsync(x => x.PkRefusalTypeId == model.RefusalTypeId && !x.Deleted && x.Active);
            
        if (refusalType is null){
            return new GenericApiResponse(ErrorCodes.RefusalTypesNotFound);
        }
        
        // Texts are merged by language: given stored EN and DE and input DE and FR, DE is
        // overwritten, FR is added and EN is kept. If one language appears twice in the input, the
        // later entry wins.
        foreach (var text in model.Texts){
            var textToUpdate = refusalType.RefusalTypeTexts.FirstOrDefault(t => t.Language == text.Language);
            if(textToUpdate is null){
                textToUpdate = new RefusalTypeText()
                {
                    Language = text.Language
                };
                refusalType.RefusalTypeTexts.Add(textToUpdate);
            }
            textToUpdate.Name = text.Name;
            textToUpdate.Description = text.Description;
        }
        
        // Local server time is recorded, not UTC.
        refusalType.Updated = DateTime.Now;
        refusalType.FkUpdatedBy = model.UserIdentity.Id;
        
        await refusalTypeRepository.UpdateAsync(refusalType);
        
        return GenericApiResponse.Ok;
    }
    
    public async Task<GenericApiResponse> DeleteAsync(RefusalTypeDeleteModel model)
    {
        var refusalType = await refusalTypeRepository.FirstOrDefaultAsync(x => x.PkRefusalTypeId == model.RefusalTypeId && !x.Deleted && x.Active);
        
        if (refusalType is null){
            return new GenericApiResponse(ErrorCodes.RefusalTypesNotFound);
        }

        // Soft delete: the row and its texts stay stored, and only the flag hides them from the
        // other operations.
        refusalType.Deleted = true;
        refusalType.Updated = DateTime.Now;
        refusalType.FkUpdatedBy = model.UserIdentity.Id;
        
        await refusalTypeRepository.UpdateAsync(refusalType);
        
        return GenericApiResponse.Ok;
    }
    
    public async Task<List<Filter>> GetListAsync(ListModel model)
    {
        // Unlike the other reads, this list skips the Active check, so inactive types appear. A
        // type without text in model.Lang gets a null Name, and Distinct removes rows with
        // identical Id and Name.
        return await refusalTypeRepository.Select()
            .Include(x => x.RefusalTypeTexts)
            .Where(o => !o.Deleted)
            .Select(e => new Filter()
            {
                Id = e.PkRefusalTypeId,
                Name = e.RefusalTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name
            })
            .Distinct()
            .OrderBy(o => o.Name)
            .ToListAsync();
    }
}
