/*
 * Serves search, single lookup, create, update, soft delete and a lookup list for business events
 * and their per-language texts, all through one injected repository. Search and lookup skip
 * deleted or inactive events, and the list skips only deleted ones. Texts are matched to the
 * caller's language for display. Create stamps the acting user's id; update and delete also stamp
 * the local time. Delete sets a flag and keeps the row, so later reads skip it.
 */
using Torsavex.CES.API.Core.Data.Entities.Events;
using Torsavex.CES.API.Core.Data.Interfaces.Events;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.BusinessEvents;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Setttings
{
    public class BusinessEventsService: IBusinessEventsService
    {
        private readonly IBusinessEventRepository businessEventRepository;

        public BusinessEventsService(IBusinessEventRepository businessEventRepository)
        {
            this.businessEventRepository = businessEventRepository;
        }

        public async Task<GenericApiResponse> SearchAsync(BusinessEventSearchModel model)
        {
            #region SortBy
            string sortBy = model.SortBy;
            // An empty sort falls back to newest id first. OrderBy runs after the projection, so
            // the sort text names BusinessEventResultModel properties such as BusinessEventId, not
            // entity columns.
            if (string.IsNullOrEmpty(model.SortBy))
            {
                sortBy = "BusinessEventId desc";
            }
            #endregion SortBy

            var paging = new PagingModel<BusinessEventResultModel>(model.PageNumber, model.PageSize);

            // The callback only assembles the query and hands it to paging through QueryAsync; the
            // page number and size come from the model's PageNumber and PageSize.
            await paging.ExecuteAsync(async () =>
            {
                var data = businessEventRepository.Select()
                    .Include(x=>x.BusinessEventTexts)
                    .Where(x => !x.Deleted && x.Active);
                
                // A null or empty id list applies no id filter, rather than matching nothing.
                if (model.BusinessEventIds != null && model.BusinessEventIds.Any())
                {
                    data = data.Where(e => model.BusinessEventIds.Contains(e.PkBusinessEventId));
                }               

                if (!string.IsNullOrEmpty(model.BusinessEventLevel1))
                {
                    // Matches a substring among texts in the user's language only; searching
                    // "ship" finds "Reshipment" but not a match that exists only in another
                    // language's text.
                    data = data.Where(o => o.BusinessEventTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.BusinessEventLevel1, "%" + model.BusinessEventLevel1 + "%")));
                }

                if (!string.IsNullOrEmpty(model.BusinessEventLevel2))
                {
                    // When both level filters are given, each Where narrows the query further, so
                    // an event must match both.
                    data = data.Where(o => o.BusinessEventTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.BusinessEventLevel2, "%" + model.BusinessEventLevel2 + "%")));
                }

                // Each row shows the first text in the user's language. With no level filter set,
                // events lacking such a text are still returned.
                paging.QueryAsync = data.AsQueryable().Select(e => new BusinessEventResultModel
                {
                    BusinessEventId = e.PkBusinessEventId, 
                    BusinessEventLevel1 = e.BusinessEventTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).BusinessEventLevel1,
                    BusinessEventLevel2 = e.BusinessEventTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language).BusinessEventLevel2,
                }).OrderBy(sortBy);

            });

            // Data carries the paging model itself, which holds the query set above.
            return new GenericApiResponse
            {
                Code = ErrorCodes.Ok,
                Description = string.Empty,
                Data = paging
            };
        }

        public async Task<GenericApiResponse> GetAsync(BusinessEventGetModel model)
        {
            // Unlike search, this returns the texts of every language, not just the caller's.
            var businessEvent = await businessEventRepository.Select()
                                    .Include(x => x.BusinessEventTexts)
                                    .FirstOrDefaultAsync(x => x.PkBusinessEventId == model.BusinessEventId && !x.Deleted && x.Active);

            if (businessEvent == null)
            {
                // A missing, deleted or inactive event all produce the same error code.
                return new GenericApiResponse(ErrorCodes.InvalidEventNumber);
            }

            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = new BusinessEventGetResultModel
                {
                    BusinessEventId = businessEvent.PkBusinessEventId,
                    Texts = businessEvent.BusinessEventTexts.Select(t =>
                        new BusinessEventTextModel
                        {
                            BusinessEventLevel1 = t.BusinessEventLevel1,
                            BusinessEventLevel2 = t.BusinessEventLevel2,
                            Language = t.Language
                        }
                    )
                }
            };
        }


        public async Task<GenericApiResponse> CreateAsync(BusinessEventCreateModel model)
        {
            // The event's own BusinessEventLevel1 comes from the first supplied text, even if that
            // text is dropped by the language filter below, so Texts must hold at least one entry.
            var businessEvent = new BusinessEvent()
            {
                BusinessEventLevel1 = model.Texts.FirstOrDefault().BusinessEventLevel1,
                BusinessEventTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language)).Select(t =>
                        new BusinessEventText()
                        {
                            BusinessEventLevel1 = t.BusinessEventLevel1,
                            BusinessEventLevel2 = t.BusinessEventLevel2,
                            Language = t.Language
                        }
                    ).ToList(),
                FkCreatedBy = model.UserIdentity.Id
            };

            // The response below reads PkBusinessEventId from this entity after the save.
            await businessEventRepository.AddAsync(businessEvent, saveChanges: true);

            return new GenericApiResponse(ErrorCodes.Ok)
            {
                Data = businessEvent.PkBusinessEventId
            };            
        }

        public async Task<GenericApiResponse> UpdateAsync(BusinessEventUpdateModel model)
        {
            var businessEvent = await businessEventRepository.Get()
                                    .Include(x => x.BusinessEventTexts)
                                    .FirstOrDefaultAsync(x => x.PkBusinessEventId == model.BusinessEventId && !x.Deleted && x.Active);

            if (businessEvent == null)
            {
                return new GenericApiResponse(ErrorCodes.InvalidEventNumber);
            }

            // Acts as an upsert per language: an existing text is overwritten, a missing one is
            // added. Languages absent from the model keep their stored texts.
            foreach (var text in model.Texts)
            {
                // If the model repeats a language, the second pass finds the text the first pass
                // created or updated, so the last entry wins.
                var update = businessEvent.BusinessEventTexts.FirstOrDefault(t => t.Language == text.Language);

                if (update == null)
                {
                    update = new BusinessEventText() { Language = text.Language };
                    businessEvent.BusinessEventTexts.Add(update);
                }
                
                update.BusinessEventLevel1 = text.BusinessEventLevel1;
                update.BusinessEventLevel2 = text.BusinessEventLevel2;
            }

            // Uses local server time, not UTC.
            businessEvent.Updated = DateTime.Now;
            businessEvent.FkUpdatedBy = model.UserIdentity.Id;

            await businessEventRepository.UpdateAsync(businessEvent);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> DeleteAsync(BusinessEventDeleteModel model)
        {
            // Texts are not loaded because only the event's own flags and audit fields change.
            var businessEvent = await businessEventRepository.FirstOrDefaultAsync(x => x.PkBusinessEventId == model.BusinessEventId && !x.Deleted && x.Active);
            if (businessEvent == null)
            {
                return new GenericApiResponse(ErrorCodes.InvalidEventNumber);
            }

            // A soft delete; every read in this service filters on Deleted, so the event
            // disappears from all of them.
            businessEvent.Deleted = true;
            businessEvent.Updated = DateTime.Now;
            businessEvent.FkUpdatedBy = model.UserIdentity.Id;

            await businessEventRepository.UpdateAsync(businessEvent);

            return GenericApiResponse.Ok;
        }

        public async Task<List<Filter>> GetListAsync(ListModel model)
        {
            // Unlike the other reads, inactive events are kept here. The name comes from
            // BusinessEventLevel2 in model.Lang, and items are ordered by that name.
            var data = await businessEventRepository
                            .Select()
                            .Include(x => x.BusinessEventTexts)
                            .Where(o => o.Deleted == false)
                            .Select(e => new Filter
                            {
                                Id = e.PkBusinessEventId, 
                                Name = e.BusinessEventTexts.FirstOrDefault(t => t.Language == model.Lang).BusinessEventLevel2
                            })
                            .Distinct()
                            .OrderBy(o => o.Name)
                            .ToListAsync();

            return data;
        }
    }
}
