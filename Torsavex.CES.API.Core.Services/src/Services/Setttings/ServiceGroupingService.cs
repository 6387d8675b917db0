/*
 * Provides search, read, create, update, soft-delete and lookup-list operations for service
 * groupings and their per-language texts, on top of a service grouping repository. SearchAsync
 * builds a filtered EF query and gives it to a paging model, which is returned as the response
 * data. GetAsync, UpdateAsync and DeleteAsync each load one grouping that is active and not
 * deleted, and they answer ResultIsEmpty when none matches. Texts are keyed by a language name;
 * CreateAsync and GetListAsync check it against LanguagesEnum.
 */
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Interfaces.Services;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Services.Settings;
using Torsavex.CES.API.Core.Services.Interfaces.Services.Settings;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using Torsavex.CES.API.Core.Domain.Enums;

namespace Torsavex.CES.API.Core.Services.Services.Setttings
{
    public class ServiceGroupingService : IServiceGroupingService
    {
        /// <summary>
        /// Reads go through Select(), while entities that are later changed and saved are loaded
        /// through Get().
        /// </summary>
        private readonly IServiceGroupingRepository serviceGroupingRepository;
        public ServiceGroupingService(IServiceGroupingRepository serviceGroupingRepository)
        {
            this.serviceGroupingRepository = serviceGroupingRepository;
        }
        public async Task<GenericApiResponse> SearchAsync(ServiceGroupingSearchModel model)
        {
            var sortBy = model.SortBy;
            // sortBy is applied after the projection to ServiceGroupingResultModel, so its
            // property names refer to the result model, not the entity.
            if (string.IsNullOrEmpty(model.SortBy)) sortBy = "ServiceGroupingId desc";

            var paging = new PagingModel<ServiceGroupingResultModel>(model.PageNumber, model.PageSize);

            // The delegate only composes the query and assigns it to paging.QueryAsync; the paging
            // object itself is the response Data.
            await paging.ExecuteAsync(async () =>
            {
                var query = serviceGroupingRepository.Select().Include(x => x.ServiceGroupingTexts).Where(x => !x.Deleted && x.Active);

                // A null or empty id list means no id filter; all filters below are combined with
                // AND.
                if (model.ServiceGroupingIds != null && model.ServiceGroupingIds.Any())
                {
                    query = query.Where(e => model.ServiceGroupingIds.Contains(e.PkServiceGroupingId));
                }
                if (!string.IsNullOrEmpty(model.Name))
                {
                    // A grouping matches when any of its texts in the caller's language contains
                    // the value, e.g. Name "clean" matches a text named "Dry cleaning".
                    query = query.Where(o => o.ServiceGroupingTexts
                        .Any(e => e.Language == model.UserIdentity.Language 
                                && EF.Functions.Like(e.Name, $"%{model.Name}%")));
                }
                if (!string.IsNullOrEmpty(model.Description))
                {
                    query = query.Where(o => o.ServiceGroupingTexts
                        .Any(e => e.Language == model.UserIdentity.Language
                                && EF.Functions.Like(e.Description, $"%{model.Description}%")));
                }

                // Only texts in the caller's language are projected, so a grouping with no text in
                // that language still appears (when no name or description filter is set) with
                // empty Texts.
                paging.QueryAsync = query.AsQueryable()
                    .Select(e => new ServiceGroupingResultModel
                    {
                        ServiceGroupingId = e.PkServiceGroupingId,
                        Texts = e.ServiceGroupingTexts.Where(t => t.Language == model.UserIdentity.Language)
                            .Select(t => new Domain.Models.TextModel
                            {
                                Name = t.Name,
                                Description = t.Description,
                                Language = t.Language
                            })
                    })
                    .OrderBy(sortBy);
            });
            // Success is returned even when the page holds no rows.
            return new GenericApiResponse
            {
                Code = ErrorCodes.Success,
                Description = string.Empty,
                Data = paging
            };
        }
        public async Task<GenericApiResponse> GetAsync(ServiceGroupingGetModel model)
        {
            // Unlike SearchAsync, every language's text is returned, not just the caller's.
            var result = await serviceGroupingRepository.Select().Include(x => x.ServiceGroupingTexts)
            .FirstOrDefaultAsync(x => x.PkServiceGroupingId == model.ServiceGroupingId && !x.Deleted && x.Active);
            if (result is null)
            {
                return new GenericApiResponse(ErrorCodes.ResultIsEmpty);
            }
            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = new ServiceGroupingResultModel
                {
                    ServiceGroupingId = result.PkServiceGroupingId,
                    Texts = result.ServiceGroupingTexts.Select(t => new Domain.Models.TextModel
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language,
                    })
                }
            };
        }
        public async Task<GenericApiResponse> CreateAsync(ServiceGroupingCreateModel model)
        {
            // The Name column is copied from the English text. Texts whose Language is not a
            // LanguagesEnum name are dropped rather than stored.
            var serviceGrouping = new ServiceGrouping
            {
                Name = model.Texts.FirstOrDefault(t => t.Language == LanguagesEnum.en.ToString()).Name,
                ServiceGroupingTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language))
                    .Select(t => new ServiceGroupingText
                    {
                        Name = t.Name,
                        Description = t.Description,
                        Language = t.Language
                    }).ToList(),
                FkCreatedBy = model.UserIdentity.Id
            };
            // model.Texts must contain an "en" entry, because the name above is read from it
            // directly; the new key is read after AddAsync completes.
            await serviceGroupingRepository.AddAsync(serviceGrouping, true);

            return new GenericApiResponse(ErrorCodes.Success)
            {
                Data = serviceGrouping.PkServiceGroupingId
            };
        }

        public async Task<GenericApiResponse> UpdateAsync(ServiceGroupingUpdateModel model)
        {
            var entity = await serviceGroupingRepository.Get().Include(x => x.ServiceGroupingTexts)
                .FirstOrDefaultAsync(x => x.PkServiceGroupingId == model.ServiceGroupingId && !x.Deleted && x.Active);

            if (entity is null)
            {
                return new GenericApiResponse(ErrorCodes.ResultIsEmpty);
            }
            // Each incoming text overwrites the stored text of the same language or adds a new
            // one. Languages not sent are left as they are, and unlike CreateAsync the language is
            // not checked against LanguagesEnum; the grouping's own Name column is not changed
            // here.
            foreach (var text in model.Texts)
            {
                var serviceGroupingText = entity.ServiceGroupingTexts.FirstOrDefault(t => t.Language == text.Language);
                if (serviceGroupingText == null)
                {
                    serviceGroupingText = new ServiceGroupingText
                    {
                        Language = text.Language
                    };
                    entity.ServiceGroupingTexts.Add(serviceGroupingText);
                }

                serviceGroupingText.Name = text.Name;
                serviceGroupingText.Description = text.Description;
            }       
            // Local server time is stored, not UTC.
            entity.Updated = DateTime.Now;
            entity.FkUpdatedBy = model.UserIdentity.Id;
            await serviceGroupingRepository.UpdateAsync(entity);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> DeleteAsync(ServiceGroupingDeleteModel model)
        {
            var entity = await serviceGroupingRepository.Get().Include(x => x.ServiceGroupingTexts)
               .FirstOrDefaultAsync(x => x.PkServiceGroupingId == model.ServiceGroupingId && !x.Deleted && x.Active);

            if (entity is null)
            {
                return new GenericApiResponse(ErrorCodes.ResultIsEmpty);
            }

            // Soft delete: the row and its texts stay, but every lookup here filters out Deleted
            // rows, so the grouping disappears from search, get, update and lists.
            entity.Deleted = true;
            entity.Updated = DateTime.Now;
            entity.FkUpdatedBy = model.UserIdentity.Id;
            await serviceGroupingRepository.UpdateAsync(entity);

            return GenericApiResponse.Ok;
        }
        public async Task<List<Filter>> GetListAsync(ListModel model)
        {
            // An unknown language yields null rather than an empty list. Inactive groupings are
            // still listed, since only Deleted is filtered; a grouping with no text in the
            // requested language gets a null Name, and Distinct removes duplicate Id and Name
            // pairs before sorting by name.
            return !Enum.IsDefined(typeof(LanguagesEnum), model.Lang) 
                ? null 
                : await serviceGroupingRepository.Select().Include(x => x.ServiceGroupingTexts)
                    .Where(o => !o.Deleted)
                    .Select(e => new Filter
                    {
                        Id = e.PkServiceGroupingId,
                        Name = e.ServiceGroupingTexts.FirstOrDefault(t => t.Language == model.Lang).Name,
                    })
                    .Distinct()
                    .OrderBy(o => o.Name)
                    .ToListAsync();
        }
    }
}
