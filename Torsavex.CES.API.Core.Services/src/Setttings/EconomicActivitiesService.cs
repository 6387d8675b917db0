/*
 * Serves economic activity records and their per-language texts through search, get, create,
 * update, soft delete and a cached filter list. Each method queries through the injected
 * repository and returns a GenericApiResponse carrying an error code, except the list, which
 * returns filters or null. Search builds its query inside a local function that it hands to a
 * paging model, which then runs it. Delete only sets a Deleted flag, and every read here excludes
 * deleted rows, so removed records drop out everywhere. The list path caches one result per
 * language and uses GetCode to prefix each name with its most specific non-null code level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Entities.EconomicActivities;
using Torsavex.CES.API.Core.Data.Interfaces.EconomicActivities;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.EconomicActivities;
using Torsavex.CES.API.Core.Services.Interfaces.Settings;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Services.Setttings
{
    public class EconomicActivitiesService : IEconomicActivitiesService
    {
        /// <summary>
        /// The only data source for every method in the class.
        /// </summary>
        private readonly IEconomicActivityRepository economicActivityRepository;

        public EconomicActivitiesService(
            IEconomicActivityRepository economicActivityRepository)
        {
            this.economicActivityRepository = economicActivityRepository;
        }

        /// <summary>
        /// Search EconomicActivities
        /// </summary>
        /// <param name="model">EconomicActivity search model</param>
        /// <returns>GenericApiResponse</returns>
        public async Task<GenericApiResponse?> SearchAsync(EconomicActivitySearchModel model)
        {
            // An ordering string naming a result-model property; it is applied after projection,
            // so it must name an EconomicActivityResultModel member. A null or empty value falls
            // back to newest id first.
            var sortBy = model.SortBy;
            if (string.IsNullOrEmpty(model.SortBy))
            {
                sortBy = "EconomicActivityId desc";
            }

            // The paging model holds page number and size. The query itself is supplied later by
            // the local function.
            var paging = new PagingModel<EconomicActivityResultModel>(model.PageNumber, model.PageSize);

            // The local function captures model and sortBy and stores its query in
            // paging.QueryAsync rather than returning it. It runs when ExecuteAsync is called
            // below.
            async Task Query()
            {
                var query = economicActivityRepository.Select().Include(x => x.EconomicActivityTexts).Where(x => !x.Deleted && x.Active);

                // A null or empty id list applies no id filter, so it widens the result rather
                // than returning nothing.
                if (model.EconomicActivityIds != null && model.EconomicActivityIds.Any())
                {
                    query = query.Where(e => model.EconomicActivityIds.Contains(e.PkEconomicActivityId));
                }

                if (!string.IsNullOrEmpty(model.CaeDesignation))
                {
                    // Matches a substring of the designation, because the search text is wrapped
                    // in % for LIKE. Only texts in the caller's language are checked.
                    query = query.Where(o => o.EconomicActivityTexts.Any(e => e.Language == model.UserIdentity.Language && EF.Functions.Like(e.Designation, $"%{model.CaeDesignation}%")));
                }

                // Designation is taken from the first text in the caller's language. The
                // null-forgiving operator only silences the compiler and adds no check.
                paging.QueryAsync = query
                    .Select(e => new EconomicActivityResultModel
                    {
                        EconomicActivityId = e.PkEconomicActivityId,
                        CaeSection = e.CaeSection,
                        CaeDivision = e.CaeDivision,
                        CaeGroup = e.CaeGroup,
                        CaeClass = e.CaeClass,
                        CaeSubclass = e.CaeSubclass,
                        Designation = e.EconomicActivityTexts.FirstOrDefault(t => t.Language == model.UserIdentity.Language)!.Designation,
                        CaeDesignation = e.CaeDesignation,
                    })
                    .OrderBy(sortBy);
            }

            // Runs Query through the paging model. The paging object itself becomes the response
            // Data.
            await paging.ExecuteAsync(Query);

            return new GenericApiResponse
            {
                Code = ErrorCodes.SUCCESS,
                Description = string.Empty,
                Data = paging,
            };
        }

        /// <summary>
        /// Gets a EconomicActivity by the EconomicActivityId
        /// </summary>
        /// <param name="model">EconomicActivity model</param>
        /// <returns>GenericApiResponse</returns>
        public async Task<GenericApiResponse?> GetAsync(EconomicActivityGetModel model)
        {
            // Returns not-found for an id that does not exist, is deleted, or is inactive. Texts
            // in every language are returned, unlike search, which returns only the caller's
            // language.
            var economicActivity = await economicActivityRepository.Select().Include(x => x.EconomicActivityTexts).FirstOrDefaultAsync(x => x.PkEconomicActivityId == model.EconomicActivityId && !x.Deleted && x.Active);

            if (economicActivity == null)
            {
                return new GenericApiResponse(ErrorCodes.ECONOMIC_ACTIVITY_NOT_FOUND);
            }

            return new GenericApiResponse(ErrorCodes.SUCCESS)
            {
                Data = new EconomicActivityGetResultModel
                {
                    EconomicActivityId = economicActivity.PkEconomicActivityId,
                    CaeSection = economicActivity.CaeSection,
                    CaeDivision = economicActivity.CaeDivision,
                    CaeGroup = economicActivity.CaeGroup,
                    CaeClass = economicActivity.CaeClass,
                    CaeSubclass = economicActivity.CaeSubclass,
                    CaeDesignation = economicActivity.CaeDesignation,
                    Texts = economicActivity.EconomicActivityTexts.Select(t => new EconomicActivityTextModel
                    {
                        Designation = t.Designation,
                        Language = t.Language,
                    }),
                },
            };
        }

        /// <summary>
        /// Create a EconomicActivity.
        /// </summary>
        /// <param name="model">EconomicActivity model</param>
        /// <returns>GenericApiResponse</returns>
        public async Task<GenericApiResponse?> CreateAsync(EconomicActivityCreateModel model)
        {
            // CaeDesignation comes from the first input text of any language, taken before the
            // language filter. This assumes Texts holds at least one entry. Texts whose Language
            // is not a defined LanguagesEnum value are dropped from the stored collection.
            var economicActivity = new EconomicActivity
            {
                CaeSection = model.CaeSection,
                CaeDivision = model.CaeDivision,
                CaeGroup = model.CaeGroup,
                CaeClass = model.CaeClass,
                CaeSubclass = model.CaeSubclass,
                CaeDesignation = model.Texts.FirstOrDefault()!.Designation,
                EconomicActivityTexts = model.Texts.Where(t => Enum.IsDefined(typeof(LanguagesEnum), t.Language)).Select(t => new EconomicActivityText
                {
                    Designation = t.Designation,
                    Language = t.Language,
                }).ToList(),
                FkCreatedBy = model.UserIdentity.Id,
            };

            // The response returns the primary key read from the entity after this add.
            await economicActivityRepository.AddAsync(economicActivity, true);

            return new GenericApiResponse(ErrorCodes.SUCCESS)
            {
                Data = economicActivity.PkEconomicActivityId,
            };
        }

        /// <summary>
        /// Updates a EconomicActivity by the EconomicActivityId
        /// </summary>
        /// <param name="model">EconomicActivity model</param>
        /// <returns>GenericApiResponse</returns>
        public async Task<GenericApiResponse?> UpdateAsync(EconomicActivityUpdateModel model)
        {
            // The texts are loaded with the activity so the loop below can match existing
            // languages instead of adding duplicates.
            var economicActivity = await economicActivityRepository.Get().Include(x => x.EconomicActivityTexts).FirstOrDefaultAsync(x => x.PkEconomicActivityId == model.EconomicActivityId && !x.Deleted && x.Active);

            if (economicActivity == null)
            {
                return new GenericApiResponse(ErrorCodes.ECONOMIC_ACTIVITY_NOT_FOUND);
            }

            // All five code levels are overwritten from the model. CaeDesignation is not changed
            // by an update.
            economicActivity.CaeSection = model.CaeSection;
            economicActivity.CaeDivision = model.CaeDivision;
            economicActivity.CaeGroup = model.CaeGroup;
            economicActivity.CaeClass = model.CaeClass;
            economicActivity.CaeSubclass = model.CaeSubclass;

            // Upserts one text per language, with no check against LanguagesEnum. Stored texts
            // missing from the model are kept. For example, stored [PT] and input [PT, EN] give PT
            // rewritten and EN added. If a language repeats in the input, the later designation
            // wins.
            foreach (var text in model.Texts)
            {
                var economicActivityText = economicActivity.EconomicActivityTexts.FirstOrDefault(t => t.Language == text.Language);

                if (economicActivityText == null)
                {
                    economicActivityText = new EconomicActivityText
                    {
                        Language = text.Language,
                    };
                    economicActivity.EconomicActivityTexts.Add(economicActivityText);
                }

                economicActivityText.Designation = text.Designation;
            }

            // Local server time, not UTC.
            economicActivity.Updated = DateTime.Now;
            economicActivity.FkUpdatedBy = model.UserIdentity.Id;

            await economicActivityRepository.UpdateAsync(economicActivity);

            return GenericApiResponse.Ok;
        }

        /// <summary>
        /// Deletes a EconomicActivity by the EconomicActivityId
        /// </summary>
        /// <param name="model">EconomicActivity model</param>
        /// <returns>GenericApiResponse</returns>
        public async Task<GenericApiResponse?> DeleteAsync(EconomicActivityDeleteModel model)
        {
            // Texts are not loaded, because only flags on the activity row change.
            var economicActivity = await economicActivityRepository.FirstOrDefaultAsync(x => x.PkEconomicActivityId == model.EconomicActivityId && !x.Deleted && x.Active);

            if (economicActivity == null)
            {
                return new GenericApiResponse(ErrorCodes.ECONOMIC_ACTIVITY_NOT_FOUND);
            }

            // A soft delete: the row and its texts stay in storage.
            economicActivity.Deleted = true;
            economicActivity.Updated = DateTime.Now;
            economicActivity.FkUpdatedBy = model.UserIdentity.Id;

            await economicActivityRepository.UpdateAsync(economicActivity);

            return GenericApiResponse.Ok;
        }

        /// <summary>
        /// Gets list of EconomicActivities for filters.
        /// </summary>
        /// <param name="model">List model</param>
        /// <returns>List of filters</returns>
        public async Task<List<Filter>?> GetListAsync(ListModel model)
        {
            // An unknown language returns null instead of an error response.
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
            {
                return null;
            }

            // The cache key combines a fixed prefix with the language value, so each language gets
            // its own cached list. The lambda builds the list to be stored.
            return await CacheManager.Lists.GetIfNotCreateAsync($"economicactivity{model.Lang}", async () =>
            {
                // Only Deleted is filtered here, so inactive activities still appear, unlike in
                // the other methods. Distinct compares every projected field. The name ordering is
                // later replaced by the id ordering below.
                var economicActivities = await economicActivityRepository.Select().Include(x => x.EconomicActivityTexts)
                    .Where(o => !o.Deleted)
                    .Select(e => new
                    {
                        Id = e.PkEconomicActivityId,
                        Name = e.EconomicActivityTexts.FirstOrDefault(t => t.Language == model.Lang)!.Designation,
                        e.CaeSubclass,
                        e.CaeClass,
                        e.CaeGroup,
                        e.CaeDivision,
                        e.CaeSection,
                    }).Distinct().OrderBy(o => o.Name).ToListAsync();

                // Joins the code prefix and the designation, then trims. With CaeSubclass null,
                // CaeClass "0111" and Name "X", this gives "0111 - X". A null Name leaves "0111 -"
                // after the trim.
                return economicActivities
                    .Select(e => new Filter
                    {
                        Id = e.Id,
                        Name = $"{GetCode(e)}{e.Name}".Trim(),
                    }).OrderBy(o => o.Id).ToList();
            });
        }

        /// <summary>
        /// Takes object and uses reflection because the caller passes an anonymous type. The
        /// argument must expose all five Cae properties, or the property lookup fails. Levels are
        /// checked from subclass up to division, and the first non-null value wins. Null input
        /// returns null, which the caller's interpolation renders as empty.
        /// </summary>
        private string GetCode(object economicActivity)
        {
            if (economicActivity == null)
            {
                return null!;
            }

            var obj = economicActivity.GetType().GetProperty("CaeSubclass")!.GetValue(economicActivity, null);
            if (obj != null)
            {
                return $"{obj} - ";
            }
            obj = economicActivity.GetType().GetProperty("CaeClass")!.GetValue(economicActivity, null);
            if (obj != null)
            {
                return $"{obj} - ";
            }
            obj = economicActivity.GetType().GetProperty("CaeGroup")!.GetValue(economicActivity, null);
            if (obj != null)
            {
                return $"{obj} - ";
            }
            obj = economicActivity.GetType().GetProperty("CaeDivision")!.GetValue(economicActivity, null);
            if (obj != null)
            {
                return $"{obj} - ";
            }
            // Section is the fallback even when null. In that case the prefix is just " - ", which
            // the caller's trim turns into "- Name".
            return $"{economicActivity.GetType().GetProperty("CaeSection")!.GetValue(economicActivity, null)} - ";
        }
    }
}
