/*
 * Serves the settings operations for life events: a paged search, a single fetch, creation, an
 * update of the per-language texts, a soft delete and a filter list. Reads go through the
 * repository's Select() or FirstOrDefaultAsync and leave out deleted rows. Every read except the
 * filter list also requires Active. Each write stamps the caller's id from UserIdentity.
 */
using Torsavex.CES.API.Core.Data.Entities.Events;
using Torsavex.CES.API.Core.Data.Interfaces.Events;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.LifeEvents;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Setttings
{
    public class LifeEventsService : ILifeEventsService
    {
        private readonly ILifeEventRepository lifeEventRepository;

        public LifeEventsService(ILifeEventRepository lifeEventRepository)
        {
            this.lifeEventRepository = lifeEventRepository;
        }

        public async Task<GenericApiResponse> SearchAsync(LifeEventSearchModel model)
        {
            string sortBy = model.SortBy;

            // With no sort given, the newest ids come first. The sort string is passed to OrderBy
            // as a whole.
            if (string.IsNullOrEmpty(model.SortBy))
                sortBy = $"LifeEventId desc";

            PagingModel<LifeEventResultModel> paging = new(model.PageNumber, model.PageSize);

            // The callback only builds the query and assigns it to paging.QueryAsync. This method
            // itself reads no rows.
            await paging.ExecuteAsync(async () =>
            {
                var query = lifeEventRepository.Select().Include(x => x.LifeEventTexts).Where(x => !x.Deleted && x.Active);

                // A null or empty id list means no id filter, not an empty result.
                if (model.LifeEventIds != null && model.LifeEventIds.Any())
                    query = query.Where(e => model.LifeEventIds.Contains(e.PkLifeEventId));

                // This matches a substring, and only in the caller's language. For example, "arr"
                // matches a text "Marriage" stored in that language but not the same text stored
                // in another language.
                if (!string.IsNullOrEmpty(model.LifeEventLevel1))
                    query = query.Where(o => o.LifeEventTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.LifeEventLevel1, $"%{model.LifeEventLevel1}%")));
                // LifeEventLevel1 comes out null for an event that has no text in the caller's
                // language.
                paging.QueryAsync = query
                    .Select(e => new LifeEventResultModel
                    {
                        LifeEventId = e.PkLifeEventId,
                        LifeEventLevel1 = e.LifeEventTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).LifeEventLevel1
                    })
                    .OrderBy(sortBy);
            });

            return new GenericApiResponse
            {
                Code = Domain.Enums.ErrorCodes.Ok,
                Description = string.Empty,
                Data = paging
            };
        }

        public async Task<GenericApiResponse> GetAsync(LifeEventGetModel model)
        {
            // Unlike search, this returns the texts in every language.
            var entity = await lifeEventRepository.Select().Include(x => x.LifeEventTexts).FirstOrDefaultAsync(x => x.PkLifeEventId == model.LifeEventId && !x.Deleted && x.Active);
            if (entity == null)
                return new GenericApiResponse(Domain.Enums.ErrorCodes.LifeEventDoesNotExist);

            return new GenericApiResponse(Domain.Enums.ErrorCodes.Ok)
            {
                Data = new LifeEventGetResultModel
                {
                    LifeEventId = entity.PkLifeEventId,
                    Texts = entity.LifeEventTexts.Select(t =>
                        new LifeEventTextModel
                        {
                            LifeEventLevel1 = t.LifeEventLevel1,
                            Language = t.Language,
                        })
                }
            };
        }

        public async Task<GenericApiResponse> CreateAsync(LifeEventCreateModel model)
        {
            // The entity's own LifeEventLevel1 is taken from the first submitted text, before the
            // language filter below, so it can come from a text that is later dropped. An empty
            // Texts list makes FirstOrDefault return null, and reading the property then throws.
            LifeEvent p = new()
            {
                LifeEventLevel1 = model.Texts.FirstOrDefault().LifeEventLevel1,
            };

            // Texts whose Language is not a defined LanguagesEnum value are left out of the stored
            // texts.
            p.LifeEventTexts = model.Texts.Where(t => Enum.IsDefined(typeof(Domain.Enums.LanguagesEnum), t.Language)).Select(t => new LifeEventText
            {
                LifeEventLevel1 = t.LifeEventLevel1,
                Language = t.Language
            })
            .ToList();

            p.FkCreatedBy = model.UserIdentity.Id;


            var lifeEvent = p;

            await lifeEventRepository.AddAsync(lifeEvent, true);

            // The key is read from the entity after AddAsync returns.
            return new GenericApiResponse(Domain.Enums.ErrorCodes.Ok)
            {
                Data = lifeEvent.PkLifeEventId
            };
        }

        public async Task<GenericApiResponse> UpdateAsync(LifeEventUpdateModel model)
        {
            var entity = await lifeEventRepository.Get()
                .Include(x => x.LifeEventTexts)
                .FirstOrDefaultAsync(x => x.PkLifeEventId == model.LifeEventId && !x.Deleted && x.Active);

            if (entity == null)
                return new GenericApiResponse(Domain.Enums.ErrorCodes.LifeEventDoesNotExist);

            // Update the texts
            foreach (var text in model.Texts)
            {
                // Texts are matched by language, one text per language. A language that is missing
                // is added, and languages absent from the model keep their current text. Unlike
                // creation, languages are not checked against LanguagesEnum here.
                var existingText = entity.LifeEventTexts.FirstOrDefault(t => t.Language == text.Language);
                if (existingText == null)
                {
                    existingText = new LifeEventText
                    {
                        Language = text.Language,
                    };
                    entity.LifeEventTexts.Add(existingText);
                }

                existingText.LifeEventLevel1 = text.LifeEventLevel1;
            }

            // The time stamp uses the server's local time.
            entity.Updated = DateTime.Now;
            entity.FkUpdatedBy = model.UserIdentity.Id;

            await lifeEventRepository.UpdateAsync(entity);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> DeleteAsync(LifeEventDeleteModel model)
        {
            var entity = await lifeEventRepository.FirstOrDefaultAsync(x => x.PkLifeEventId == model.LifeEventId && !x.Deleted && x.Active);
            if (entity == null)
                return new GenericApiResponse(Domain.Enums.ErrorCodes.LifeEventDoesNotExist);

            // This is a soft delete: the row stays, and every read here leaves it out. Deleting
            // the same event again returns LifeEventDoesNotExist.
            entity.Deleted = true;
            entity.Updated = DateTime.Now;
            entity.FkUpdatedBy = model.UserIdentity.Id;

            await lifeEventRepository.UpdateAsync(entity);

            return GenericApiResponse.Ok;
        }

        public async Task<List<Filter>> GetListAsync(ListModel model)
        {
            // This checks only Deleted, so inactive events are listed too. Names use model.Lang
            // and are null where no text exists in that language. Distinct applies to whole id and
            // name pairs.
            return await lifeEventRepository.Select().Include(x => x.LifeEventTexts).Where(o => !o.Deleted).Select(e => new Filter
            {
                Id = e.PkLifeEventId,
                Name = e.LifeEventTexts.FirstOrDefault(t => t.Language == model.Lang).LifeEventLevel1
            }).Distinct().OrderBy(o => o.Name).ToListAsync();
        }
    }
}
