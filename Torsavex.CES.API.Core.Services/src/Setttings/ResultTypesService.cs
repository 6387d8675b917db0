/*
 * Manages result types and their per-language texts through the injected repository: paged search,
 * single fetch, create, update, soft delete and a lookup list. Search, get, update and delete only
 * see rows that are active and not deleted, while the list only excludes deleted rows. Update
 * loads the entity through Get(), edits it in place and writes it back with UpdateAsync. Every
 * method except the list wraps its outcome in a GenericApiResponse that carries an error code.
 */
using Torsavex.CES.API.Core.Data.Entities.ResultTypes;
using Torsavex.CES.API.Core.Data.Interfaces.ResultTypes;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.ResultTypes;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Setttings
{
    public class ResultTypesService : IResultTypesService
    {
        private readonly IResultTypeRepository resultTypeRepository;

        public ResultTypesService(IResultTypeRepository resultTypeRepository)
        {
            this.resultTypeRepository = resultTypeRepository;
        }

        public async Task<GenericApiResponse> SearchAsync(ResultTypeSearchModel model)
        {
            var sortBy = model.SortBy;
            // A null or empty SortBy falls back to descending ResultTypeId. Because the string
            // ordering is applied after the projection, it must name ResultTypeResultModel
            // properties.
            if (string.IsNullOrEmpty(model.SortBy))
            {
                sortBy = "ResultTypeId desc";
            }

            var paging = new PagingModel<ResultTypeResultModel>(model.PageNumber, model.PageSize);
            // The callback only builds the query and assigns it to paging.QueryAsync; nothing is
            // executed inside this method.
            await paging.ExecuteAsync(async () =>
            {
                var query = resultTypeRepository.Select()
                    .Include(x => x.ResultTypeTexts)
                    .Where(x => !x.Deleted && x.Active);

                #region AdvancedSearch
                // A null or empty id list applies no id filter at all, so it does not return an
                // empty result.
                if (model.ResultTypeIds != null && model.ResultTypeIds.Any())
                {
                    query = query.Where(e => model.ResultTypeIds.Contains(e.PkResultTypeId));
                }

                if (!string.IsNullOrEmpty(model.Name))
                {
                    // Only the text in the caller's language is matched, with the name wrapped in
                    // % on both sides. For example, "ab" matches "Xaby" but not a type whose only
                    // "ab" text is in another language.
                    query = query.Where(o => o.ResultTypeTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Name, $"%{model.Name}%")));
                }
                #endregion

                // Name and Description come from the caller's language text. A type with no text
                // in that language still appears, but both fields are null.
                paging.QueryAsync = query.AsQueryable()
                    .Select(e => new ResultTypeResultModel
                    {
                        ResultTypeId = e.PkResultTypeId,
                        Name = e.ResultTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Name,
                        Description = e.ResultTypeTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).Description
                    }).OrderBy(sortBy);
            });

            // The paging model itself is returned as Data.
            return new GenericApiResponse
            {
                Code = ErrorCodes.Ok,
                Description = string.Empty,
                Data = paging
            };
        }

        public async Task<GenericApiResponse> GetAsync(ResultTypeGetModel model)
        {
            // Inactive and deleted rows count as not found here.
            var entity = await resultTypeRepository.Select().Include(x => x.ResultTypeTexts).FirstOrDefaultAsync(x => x.PkResultTypeId == model.ResultTypeId && !x.Deleted && x.Active);
            if (entity == null)
            {
                return new GenericApiResponse(ErrorCodes.ResultTypeNotFound);
            }

            // Unlike search, all of the type's texts are returned, one per stored language.
            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = new ResultTypeGetResultModel()
                {
                    ResultTypeId = entity.PkResultTypeId,
                    Texts = entity.ResultTypeTexts.Select(t => new ResultTypeTextModel
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    })
                }
            };
        }

        public async Task<GenericApiResponse> CreateAsync(ResultTypeCreateModel model)
        {
            // Name is copied from the first submitted text before any language filtering. An empty
            // Texts list makes FirstOrDefault return null, so reading Name throws.
            ResultType entity = new()
            {
                Name = model.Texts.FirstOrDefault().Name,
                ResultTypeTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language)).Select(t => new Data.Entities.ResultTypes.ResultTypeText()
                {
                    Name = t.Name,
                    Description = t.Description,
                    Language = t.Language
                }).ToList(),
                FkCreatedBy = model.UserIdentity.Id
            };
            await resultTypeRepository.AddAsync(entity, true);
            // Data is the entity's PkResultTypeId as it stands after AddAsync has completed.
            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = entity.PkResultTypeId
            };
        }

        public async Task<GenericApiResponse> UpdateAsync(ResultTypeUpdateModel model)
        {
            var entity = await resultTypeRepository.Get().Include(x => x.ResultTypeTexts).FirstOrDefaultAsync(x => x.PkResultTypeId == model.ResultTypeId && !x.Deleted && x.Active);
            if (entity == null)
            {
                return new GenericApiResponse(ErrorCodes.ResultTypeNotFound);
            }

            // Each entry either updates the text for its language or adds a new one. Stored texts
            // for languages missing from the request are kept unchanged.
            foreach (var text in model.Texts)
            {
                // If the request repeats a language, the later entry finds the item the earlier
                // one touched and overwrites its values.
                var item = entity.ResultTypeTexts.FirstOrDefault(t => t.Language == text.Language);
                if (item == null)
                {
                    item = new Data.Entities.ResultTypes.ResultTypeText()
                    {
                        Language = text.Language
                    };
                    entity.ResultTypeTexts.Add(item);
                }

                item.Name = text.Name;
                item.Description = text.Description;

            }

            // The timestamp uses local server time.
            entity.Updated = DateTime.Now;
            entity.FkUpdatedBy = model.UserIdentity.Id;

            await resultTypeRepository.UpdateAsync(entity);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> DeleteAsync(ResultTypeDeleteModel model)
        {
            var entity = await resultTypeRepository.FirstOrDefaultAsync(x => x.PkResultTypeId == model.ResultTypeId && !x.Deleted && x.Active);
            if (entity == null)
            {
                return new GenericApiResponse(ErrorCodes.ResultTypeNotFound);
            }

            // This is a soft delete: the row and its texts stay stored, but the
            // active-and-not-deleted filters now treat it as not found.
            entity.Deleted = true;
            entity.Updated = DateTime.Now;
            entity.FkUpdatedBy = model.UserIdentity.Id;

            await resultTypeRepository.UpdateAsync(entity);

            return GenericApiResponse.Ok;
        }

        public async Task<List<Filter>> GetListAsync(ListModel model)
        {
            // Inactive but undeleted types are included. Name is null when no text exists in
            // model.Lang, and Distinct runs on the projected Id and Name pairs before they are
            // sorted by name.
            return await resultTypeRepository.Select().Include(x => x.ResultTypeTexts)
                .Where(o => !o.Deleted)
                .Select(e => new Filter
                {
                    Id = e.PkResultTypeId,
                    Name = e.ResultTypeTexts.FirstOrDefault(t => t.Language == model.Lang).Name
                }).Distinct().OrderBy(o => o.Name).ToListAsync();
        }
    }
}
