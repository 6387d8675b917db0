/*
 * Serves point-of-care data for lists, filter dropdowns and a templated export, and changes a
 * point of care's record state after workflow validation. For export, GetExport loads the template
 * and its translated headers and builds a record-state filter. It then calls
 * GetPointOfCareForExport, which filters rows with the predicate from GetExpressionForExport and
 * shapes each one in InitializeExportData, where changing users are resolved through external
 * clients. Get passes the expression from GetExpression to the repository's paged query.
 * GetAuxiliaryData assembles the dropdown option lists. The language code in each request model
 * selects which texts every step reads.
 */
using Torsavex.CES.API.Core.Data.Entities;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.UserManagement;
using Torsavex.CES.API.Core.Data.Interfaces;
using Torsavex.CES.API.Core.Domain;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.DataManagementDiseases;
using Torsavex.CES.API.Core.Domain.Models.Export;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;
using Torsavex.CES.API.Core.Domain.Models.UserManagerement;
using Torsavex.CES.API.Core.Mail;
using Torsavex.CES.API.Core.Services.Enums;
using Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare;
using Torsavex.Export;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Linq.Expressions;

namespace Torsavex.CES.API.Core.Services.PointsOfCare
{
    public partial class PointOfCareService : IPointOfCareService
    {
        /// <summary>
        /// Returns point-of-care id/version pairs with their name in the requested language and
        /// their record state, sorted by name, for use as dropdown options.
        /// </summary>
        public async Task<List<Filter>> GetPointOfCareNameSelect(Domain.Models.Lists.ListModel model)
        {
            // Lang must match a member of LanguagesEnum; otherwise the result is null rather than
            // an empty list, so callers must handle null.
            if (!Enum.IsDefined(typeof(LanguagesEnum), model.Lang))
                return null;

            // Deleted rows are dropped. With OnlyPublishState true only Published rows remain;
            // with it false both Published and Active rows remain. Single() expects exactly one
            // text per row in the requested language. Distinct runs on the projected Filter values
            // before sorting by name.
            var data = await this.pointOfCareRepository.Get().Include(x => x.PointOfCareTexts).Where(o => !o.Deleted).Where(o => model.OnlyPublishState ? o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Published : o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Published || o.FkRecordStateTypeId == (int)RecordStateTypeEnum.Active).Select(e => new Filter()
            {
                Id = new IdVersion(e.PkPointOfCareId, e.PkPointOfCareVersion),
                Name = e.PointOfCareTexts.Where(t => t.Language == model.Lang).Single().Name,
                State = e.FkRecordStateTypeId
            }).Distinct().OrderBy(o => o.Name).ToListAsync();

            return data;
        }

        /// <summary>
        /// Beyond the name check, the update passes through the repository's workflow validation,
        /// and the response carries the profiles that validation returns, not the updated entity.
        /// </summary>
        public async Task<GenericApiResponse> UpdatePointOfCare(PointOfCareUpdateModel model)
        {
            // The name check covers every other point of care in that language. A
            // match returns the "exists" error before any workflow validation runs, so no state
            // change is attempted.
            if (this.pointOfCareRepository.Get().Where(o =>
                        o.PkPointOfCareId != model.PkPointOfCareId &&
                        o.PointOfCareTexts.Any(t => t.Language == model.LanguageType && t.Name == model.PointOfCareName))
                .Any()
            )
                return new GenericApiResponse(model, ErrorCodes.ErrorModifyingDataPointOfCareExists.ToString(), ErrorCodes.ErrorModifyingDataPointOfCareExists);

            // Still an unexecuted query for the exact id and version; the same query is handed to
            // both the workflow validation and the update.
            var item = this.pointOfCareRepository.Get().Include(o => o.PointOfCareTexts).Where(e => e.PkPointOfCareId == model.PkPointOfCareId && e.PkPointOfCareVersion == model.PkPointOfCareVersion);

            // The validation decides from the caller's role and the requested target state whether
            // the transition is allowed; any code other than Ok is returned with the submitted
            // model and nothing is written.
            var (result, profiles) = await this.pointOfCareRepository.ValidateWorkflowProcess(item, model.RoleId, model.FkRecordStateTypeId);
            if (result != ErrorCodes.Ok)
                return new GenericApiResponse(model, result.ToString(), result);

            // Only the keys and the new state are supplied; the callback then sets ChangeReason on
            // the updated entity. For example, a new state equal to Correction gives an empty
            // string, and any other state gives null.
            var itemUpdated = await this.pointOfCareRepository.Update(new Data.Entities.PointsOfCare.PointsOfCare()
            {
                PkPointOfCareId = model.PkPointOfCareId,
                PkPointOfCareVersion = model.PkPointOfCareVersion,
                FkRecordStateTypeId = model.FkRecordStateTypeId
            }, item, model.RoleId, 
            (updated) => updated.ChangeReason = updated.FkRecordStateTypeId == (int)WorkflowStatesMappedToRecordEnum.Correction ? 
                    "" : null);

            return new GenericApiResponse(profiles);
        }

        /// <summary>
        /// The deconstruction writes the total row count back into model.Count, so the caller's
        /// model is changed as a side effect while only the page of data is returned.
        /// </summary>
        public async Task<GenericApiResponse> Get(ListModel model)
        {
            (var data, model.Count) = await pointOfCareRepository.Get(page: model.Page, itemsPerPage: model.ItemsPerPage, where: this.GetExpression(model));
            return new GenericApiResponse(data);
        }

        /// <summary>
        /// Passes its arguments straight to GetPointOfCareForExport. The pointOfCareName filter
        /// therefore gets the same shaped rows as the export data, queried a second time.
        /// </summary>
        private async Task<List<object>> GetPointOfCareNameExport(FiltersModel model, List<TranslationView> headers)
        { 
            var data = await GetPointOfCareForExport(model, headers);
            return data;
        }

        private async Task<List<object>> GetPointOfCareForExport(FiltersModel model, List<TranslationView> headers)
        {
            // The export predicate combines record-state, id/version and selected-key filters. It
            // is handed to the repository through a wrapping lambda that compiles the expression
            // and calls it on each row.
            var where = GetExpressionForExport(model);
            var data = await pointOfCareRepository.GetForExport(where: data => where.Compile()(data));

            // An empty result becomes null rather than an empty list; GetExport checks for this
            // and returns early.
            if (data.Count == 0)
                return null;

            return await InitializeExportData(data, model.Lang, headers);
        }

        /// <summary>
        /// Builds one export payload: it translates the template header keys, lists the record
        /// states, loads the rows and two filter lists, and returns whatever Export() produces from
        /// them.
        /// </summary>
        public async Task<GenericApiResponse> GetExport(FiltersModel model)
        {
            // Creating Template for export
            var template = TemplateSingeltone.Instance.Templates.Where(o => o.Key == TemplateTypeEnum.ExportPointOfCare).First().Value;

            // Header labels come from the template's Info.Keys, translated into the request
            // language; the same headers are passed on to the row builder.
            var headerTranslations = await translationService.GetTranslationByKeys(template.Info.Keys, model.Lang);
            var headers = Domain.Models.Mapping.TranslationView.ConvertModel(headerTranslations);

            var states = await this.recordStateTypeRepository.Get().ToListAsync();

            if (states == null)
                return new GenericApiResponse(null, null, null);

            // Each record state becomes a small dictionary with its id as "state" and, as "label",
            // the first text on the state regardless of language.
            object[] recordStatesArr = new object[states.Count()];
            for (int i = 0; i < states.Count; i++)
            {
                recordStatesArr[i] = new Dictionary<string, string>()
                {
                    {"state", states[i].PkRecordStateTypeId.ToString() },
                    {"label", states[i].RecordStateTypeTexts.Select(o => o.RecordStateName).FirstOrDefault() }
                };
            }

            // When no row matches, the response carries three nulls and no export is produced.
            var devices = await GetPointOfCareForExport(model, headers);

            if(devices == null)
                return new GenericApiResponse(null, null, null);

            // The rows, headers and template info go into a single aggregate model. Its Filters
            // dictionary gains a "recordStates" entry and a "pointOfCareName" entry before
            // rendering.
            ExportTemplateModel aggModel = new ExportTemplateModel() { Data = devices, Headers = headers, Info = template.Info };
            aggModel.Filters["recordStates"] = recordStatesArr;
            aggModel.Filters["pointOfCareName"] = await GetPointOfCareNameExport(model, headers);

            return new GenericApiResponse(
                    new Export()
                    {
                        Template = template.Info,
                        Data = new List<ExportTemplateModel>() { aggModel }
                    }
                    .Export()
                );
        }

        /// <summary>
        /// Builds the expression that Get passes to the paged repository query. The result is a
        /// projection that selects which fields and texts are loaded. For the sort names
        /// "pkAreaOfApplication" and "recordState" it merges several projections; any other sort
        /// name, null included, gets a single anonymous projection.
        /// </summary>
        private Expression<Func<Data.Entities.PointsOfCare.PointsOfCare, object>> GetExpression(ListModel model)
        {
            // LinqKit's New(true) gives a builder whose default is true and whose IsStarted flag
            // stays false until a first clause is added.
            var predicate = PredicateBuilder.New<Data.Entities.PointsOfCare.PointsOfCare>(true);

            var refinePredicate = PredicateBuilder.New<Data.Entities.PointsOfCare.PointsOfCare>(true);

            if (model.Filters != null)
            {
                if (model.Filters.Ages != null)
                {
                    refinePredicate = refinePredicate.Xor(o => o.PkPointOfCareId == -1);
                    foreach (var filterName in model.Filters.Ages.Select(x => x.Id))
                    {
                        refinePredicate = refinePredicate.Or(o => 
                            o.PkPointOfCareId == model.Filters.PkPointOfCareId &&
                            o.PkPointOfCareVersion == model.Filters.PkPointOfCareVersion
                        );
                    }
                }

                if (model.Filters.RecordStates?.Length > 0)
                {
                    refinePredicate = refinePredicate.Xor(o => o.PkPointOfCareId == -1);
                    // foreach gives each iteration a fresh variable, so each OR clause captures
                    // its own record-state value.
                    foreach (var filterRecordStates in model.Filters.RecordStates)
                    {
                        refinePredicate = refinePredicate.Or(o => o.FkRecordStateTypeId == filterRecordStates);
                    }
                }
            }

            // Refinement clauses are ANDed in only when at least one was added, so an empty filter
            // set leaves the predicate at its default of true.
            if (refinePredicate.IsStarted)
                predicate = predicate.And(refinePredicate);

            List<LambdaExpression> lstExpressions = new List<LambdaExpression>();
            Expression<Func<Data.Entities.PointsOfCare.PointsOfCare, bool>> func = e => true == true;

            if (model.Filters != null){
                if (model.Filters.RecordStates?.Length > 0){
                    var recordStatesData = new List<Func<Data.Entities.PointsOfCare.PointsOfCare, bool>>();
                    // Each requested state maps to a delegate that tests FkRecordStateTypeId
                    // against that one state. The switch expression has no default arm, so a value
                    // outside the six listed states throws SwitchExpressionException.
                    foreach (int filterRecordStates in model.Filters.RecordStates)
                        recordStatesData.Add(filterRecordStates switch
                        {
                            (int)RecordStateTypeEnum.Finalized => (lsc => lsc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Finalized),
                            (int)RecordStateTypeEnum.Approved => (lsc => lsc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved),
                            (int)RecordStateTypeEnum.Active => (lsc => lsc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Active),
                            (int)RecordStateTypeEnum.Correction => (lsc => lsc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Correction),
                            (int)RecordStateTypeEnum.Rejected => (lsc => lsc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Rejected),
                            (int)RecordStateTypeEnum.Published => (lsc => lsc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Published),
                        });
                    // A row passes when any of the per-state delegates returns true for it. For
                    // example, RecordStates [Approved, Published] keeps rows in either state.
                    func = func.And(c => recordStatesData.Cast<Func<Data.Entities.PointsOfCare.PointsOfCare, bool>>()
                                                    .Select(xe => xe(c)).Any(xe => xe));
                }

                // The single-item filter applies only when both id and version are given and the
                // id is not -1; otherwise it adds no restriction.
                if (model.Filters.PkPointOfCareId != null && model.Filters.PkPointOfCareId != -1 && model.Filters.PkPointOfCareVersion != null)
                    func = func.And(
                        c => c.PkPointOfCareId == model.Filters.PkPointOfCareId &&
                        c.PkPointOfCareVersion == model.Filters.PkPointOfCareVersion
                    );
            }

            // Base projection: keys, state id and state navigation, with the texts cut down to the
            // request language.
            Expression<Func<Data.Entities.PointsOfCare.PointsOfCare, Data.Entities.PointsOfCare.PointsOfCare>> projection = x => new Data.Entities.PointsOfCare.PointsOfCare
            {
                PkPointOfCareId = x.PkPointOfCareId,
                PkPointOfCareVersion = x.PkPointOfCareVersion,
                FkRecordStateTypeId = x.FkRecordStateTypeId,
                PointOfCareTexts = x.PointOfCareTexts
                    .Where(o => o.Language == model.Lang)
                    .ToList(),
                FkRecordStateType = x.FkRecordStateType
            };
            lstExpressions.Add(projection);

            // Copies only the changing user's ids and user type. Its texts are limited to the
            // request language, and missing navigations stay null instead of being dereferenced.
            Expression<Func<Data.Entities.PointsOfCare.PointsOfCare, Data.Entities.PointsOfCare.PointsOfCare>> projection2 = x => new Data.Entities.PointsOfCare.PointsOfCare
            {
                ChangedBy = x.ChangedBy == null ? 
                null : new UserProfile()
                {
                    PkUserProfileId = x.ChangedBy.PkUserProfileId,
                    PkUserId = x.ChangedBy.PkUserId,
                    FkUserType = x.ChangedBy.FkUserType,
                    FkUserTypeNavigation = x.ChangedBy.FkUserTypeNavigation == null ? 
                    null : new UserType()
                    {
                        UserTypeTexts = x.ChangedBy.FkUserTypeNavigation.UserTypeTexts.Where(o => o.Language == model.Lang).ToList()
                    },
                }
            };
            lstExpressions.Add(projection2);

            switch (model.SortName)
            {
                // Sorting by name needs the language-filtered texts as a separate projection.
                case "pkAreaOfApplication":
                    Expression<Func<Data.Entities.PointsOfCare.PointsOfCare, Data.Entities.PointsOfCare.PointsOfCare>> projection3 = x => new Data.Entities.PointsOfCare.PointsOfCare
                    {
                            PointOfCareTexts = x.PointOfCareTexts
                            .Where(o => o.Language == model.Lang)
                            .ToList()
                    };
                    lstExpressions.Add(projection3);
                    break;
                // Sorting by state needs the state's texts in the request language; a missing
                // state navigation stays null.
                case "recordState":
                    Expression<Func<Data.Entities.PointsOfCare.PointsOfCare, Data.Entities.PointsOfCare.PointsOfCare>> projection4 = x => new Data.Entities.PointsOfCare.PointsOfCare
                    {
                        FkRecordStateType = x.FkRecordStateType != null ?
                            new RecordStateType
                            {
                                RecordStateTypeTexts = x.FkRecordStateType.RecordStateTypeTexts.Where(o => o.Language == model.Lang).ToList()
                            } : null
                    };
                    lstExpressions.Add(projection4);
                    break;
                default:
                    // Any other sort name returns this anonymous projection directly, so the
                    // merged projections above are not used for it.
                    return x => new
                    {
                        x.PkPointOfCareId,
                        x.PkPointOfCareVersion,
                        PointOfCareTexts = x.PointOfCareTexts
                            .Where(o => o.Language == model.Lang)
                            .ToList(),
                        x.FkRecordStateType,
                    };
            };

            if (lstExpressions.Count > 0)
            {
                func = func.And(predicate);

                // Reached only for the two named sort cases. The collected projections are passed
                // to DynamicExpressionBuilder, which forms the expression returned to Get.
                return DynamicExpressionBuilder.BuildExpression<Data.Entities.PointsOfCare.PointsOfCare>(lstExpressions);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the boolean filter for export rows. It applies the same record-state and
        /// id/version rules as GetExpression and also restricts rows to the selected keys. The sort
        /// name adds projections to a local list but does not change the returned predicate.
        /// </summary>
        private Expression<Func<Data.Entities.PointsOfCare.PointsOfCare, bool>> GetExpressionForExport(FiltersModel model)
        {
            var predicate = PredicateBuilder.New<Data.Entities.PointsOfCare.PointsOfCare>(true);

            var refinePredicate = PredicateBuilder.New<Data.Entities.PointsOfCare.PointsOfCare>(true);

            if (model.Filters != null)
            {
                if (model.Filters.Ages != null)
                {
                    refinePredicate = refinePredicate.Xor(o => o.PkPointOfCareId == -1);
                    foreach (var filterName in model.Filters.Ages.Select(x => x.Id))
                    {
                        refinePredicate = refinePredicate.Or(o => 
                            o.PkPointOfCareId == model.Filters.PkPointOfCareId &&
                            o.PkPointOfCareVersion == model.Filters.PkPointOfCareVersion
                        );
                    }
                }

                if (model.Filters.RecordStates?.Length > 0)
                {
                    refinePredicate = refinePredicate.Xor(o => o.PkPointOfCareId == -1);
                    foreach (var filterRecordStates in model.Filters.RecordStates)
                    {
                        refinePredicate = refinePredicate.Or(o => o.FkRecordStateTypeId == filterRecordStates);
                    }
                }
            }

            if (refinePredicate.IsStarted)
                predicate = predicate.And(refinePredicate);

            // Selected keys narrow the export to chosen rows. A row is kept only if some key
            // matches its id and version and carries the request language. For example, a key
            // {pkid 4, pkversion 2, lang "en"} selects nothing when Lang is "de".
            if (model.Keys != null && model.Keys.Count > 0)
            {
                predicate = predicate.And(x => model.Keys.Any(y => y.pkid == x.PkPointOfCareId && y.pkversion == x.PkPointOfCareVersion && y.lang == model.Lang));
            }

            List<LambdaExpression> lstExpressions = new List<LambdaExpression>();
            Expression<Func<Data.Entities.PointsOfCare.PointsOfCare, bool>> func = e => true == true;

            if (model.Filters != null){
                if (model.Filters.RecordStates?.Length > 0){
                    var recordStatesData = new List<Func<Data.Entities.PointsOfCare.PointsOfCare, bool>>();
                    foreach (int filterRecordStates in model.Filters.RecordStates)
                        recordStatesData.Add(filterRecordStates switch
                        {
                            (int)RecordStateTypeEnum.Finalized => (lsc => lsc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Finalized),
                            (int)RecordStateTypeEnum.Approved => (lsc => lsc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Approved),
                            (int)RecordStateTypeEnum.Active => (lsc => lsc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Active),
                            (int)RecordStateTypeEnum.Correction => (lsc => lsc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Correction),
                            (int)RecordStateTypeEnum.Rejected => (lsc => lsc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Rejected),
                            (int)RecordStateTypeEnum.Published => (lsc => lsc.FkRecordStateTypeId == (int)RecordStateTypeEnum.Published),
                        });
                    func = func.And(c => recordStatesData.Cast<Func<Data.Entities.PointsOfCare.PointsOfCare, bool>>()
                                                    .Select(xe => xe(c)).Any(xe => xe));
                }

                if (model.Filters.PkPointOfCareId != null && model.Filters.PkPointOfCareId != -1 && model.Filters.PkPointOfCareVersion != null)
                    func = func.And(
                        c => c.PkPointOfCareId == model.Filters.PkPointOfCareId &&
                        c.PkPointOfCareVersion == model.Filters.PkPointOfCareVersion
                    );
            }

            Expression<Func<Data.Entities.PointsOfCare.PointsOfCare, Data.Entities.PointsOfCare.PointsOfCare>> projection = x => new Data.Entities.PointsOfCare.PointsOfCare
            {
                PkPointOfCareId = x.PkPointOfCareId,
                PkPointOfCareVersion = x.PkPointOfCareVersion,
                FkRecordStateTypeId = x.FkRecordStateTypeId,
                PointOfCareTexts = x.PointOfCareTexts
                    .Where(o => o.Language == model.Lang)
                    .ToList(),
                FkRecordStateType = x.FkRecordStateType
            };
            lstExpressions.Add(projection);

            Expression<Func<Data.Entities.PointsOfCare.PointsOfCare, Data.Entities.PointsOfCare.PointsOfCare>> projection2 = x => new Data.Entities.PointsOfCare.PointsOfCare
            {
                ChangedBy = x.ChangedBy == null ? 
                null : new UserProfile()
                {
                    PkUserProfileId = x.ChangedBy.PkUserProfileId,
                    PkUserId = x.ChangedBy.PkUserId,
                    FkUserType = x.ChangedBy.FkUserType,
                    FkUserTypeNavigation = x.ChangedBy.FkUserTypeNavigation == null ? 
                    null : new UserType()
                    {
                        UserTypeTexts = x.ChangedBy.FkUserTypeNavigation.UserTypeTexts.Where(o => o.Language == model.Lang).ToList()
                    },
                }
            };
            lstExpressions.Add(projection2);

            switch (model.SortName)
            {
                case "pkAreaOfApplication":
                    Expression<Func<Data.Entities.PointsOfCare.PointsOfCare, Data.Entities.PointsOfCare.PointsOfCare>> projection3 = x => new Data.Entities.PointsOfCare.PointsOfCare
                    {
                            PointOfCareTexts = x.PointOfCareTexts
                            .Where(o => o.Language == model.Lang)
                            .ToList()
                    };
                    lstExpressions.Add(projection3);
                    break;
                case "recordState":
                    Expression<Func<Data.Entities.PointsOfCare.PointsOfCare, Data.Entities.PointsOfCare.PointsOfCare>> projection4 = x => new Data.Entities.PointsOfCare.PointsOfCare
                    {
                        FkRecordStateType = x.FkRecordStateType != null ?
                            new RecordStateType
                            {
                                RecordStateTypeTexts = x.FkRecordStateType.RecordStateTypeTexts.Where(o => o.Language == model.Lang).ToList()
                            } : null
                    };
                    lstExpressions.Add(projection4);
                    break;
                default:
                    break;
            };

            if (lstExpressions.Count > 0)
            {
                func = func.And(predicate);
                // The returned predicate is true AND the record-state check AND the id/version
                // check AND the refinement and key clauses.
                return func;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Turns entities into anonymous export rows: id (pkid, pkversion), name, recordState,
        /// changedOn and changedBy. Null or empty input returns null.
        /// </summary>
        private async Task<List<object>> InitializeExportData(IEnumerable<Data.Entities.PointsOfCare.PointsOfCare> inputData, string lang, List<TranslationView> headers)
        {
            if (inputData != null && inputData.Any())
            {
                var output = new List<object>();

                // The record states are loaded once, ordered by id, and reused for every row's
                // state label.
                var states = await this.recordStateTypeRepository.Get(order: e => e.OrderBy(o => o.PkRecordStateTypeId)).ToListAsync();

                foreach (var item in inputData)
                {
                    // Record-state history is read for each row. A row is skipped when its history
                    // is present but has no last entry; a null history keeps the row.
                    var historic = recordStatusApiClient.HistoryGetById(Convert.ToInt32(WorkflowTypesEnum.RecordState), item.PkPointOfCareId, item.PkPointOfCareVersion);
                    if (historic is not null && historic.lastOrDefault() == null)
                        continue;

                    // TryParse yields false for a null or non-numeric TorsavexId, so rows without
                    // a linked user get a null changedBy and no API call is made.
                    var hasUserId = int.TryParse(item?.ChangedBy?.PkUserIdNavigation?.TorsavexId, out var userId);
                    // The user's first listed language is preferred; the export language is used
                    // when none is present.
                    var langUser = item?.ChangedBy?.PkUserIdNavigation?.Languages?.Select(l => l.ToString()).FirstOrDefault() ?? lang;
                    UserModel user = null;
                    if (hasUserId)
                    {
                        // One remote user lookup is made per row that has a parsable id.
                        var bearerUserResp = await nextGenApiClient.UserGetUserAsync(userId);

                        user = new UserModel(langUser, bearerUserResp.data);
                    }

                    // The name and state label use the export language, not the user's language.
                    // changedOn is written as day-month-year and then time, with milliseconds
                    // after a colon.
                    var newItem = new
                    {
                        id = new
                        {
                            pkid = item.PkPointOfCareId,
                            pkversion = item.PkPointOfCareVersion,
                        },
                        name = item.PointOfCareTexts?.Where(o => o.Language == lang).Select(o => o.Name).FirstOrDefault(),
                        recordState = states.Where(o => o.PkRecordStateTypeId == item?.FkRecordStateType?.PkRecordStateTypeId).Select(o => o.RecordStateTypeTexts.Where(o => o.Language == lang).Select(t => t.RecordStateName).FirstOrDefault()).FirstOrDefault(),
                        changedOn = item?.ChangedOn?.ToString("dd-MM-yyyy HH:mm:ss:fff"),
                        changedBy = user?.userType,
                    };

                    output.Add(newItem);
                }
                return output;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Assembles dropdown sources and returns them in this order: record states, age bands,
        /// point-of-care names, disease names.
        /// </summary>
        private async Task<(List<Torsavex.CES.API.Core.Domain.Models.Filter>, List<Torsavex.CES.API.Core.Domain.Models.Filter>, List<Torsavex.CES.API.Core.Domain.Models.Filter>, List<Torsavex.CES.API.Core.Domain.Models.Filter>)> GetAuxiliaryData(FiltersModel model)
        {
            var recordStates = new List<Torsavex.CES.API.Core.Domain.Models.Filter>();

            // Only record states of object type Role that have a text in the request language are
            // loaded, so each one below finds a name.
            var tempRecordState = new List<RecordStateType>(await this.recordStateTypeRepository.Get().Include(x => x.RecordStateTypeTexts).Where(o => o.FkObjectTypeId == (int)ObjectTypesEnum.Role && o.RecordStateTypeTexts.Any(t => t.Language == model.Lang)).ToListAsync());

            if (tempRecordState != null)
            {
                foreach (var type in tempRecordState)
                {
                    recordStates.Add(new Torsavex.CES.API.Core.Domain.Models.Filter()
                    {
                        State = type.PkRecordStateTypeId,
                        Name = type.RecordStateTypeTexts.Where(o => o.Language == model.Lang).Any() ? type.RecordStateTypeTexts.Where(o => o.Language == model.Lang).First().RecordStateName : null,
                    });
                }
                // The record-state options are sorted by their translated names.
                recordStates = recordStates.OrderBy(o => o.Name).ToList();
            }

            // OnlyPublishState false means the name list includes both Published and Active points
            // of care.
            var pointOfCarenames = await GetPointOfCareNameSelect(new Domain.Models.Lists.ListModel(){Lang = model.Lang, OnlyPublishState = false});

            var ages = new List<Domain.Models.Filter>()
            {
                new Domain.Models.Filter()
                {
                    // The age bands are fixed in code: three entries with ids 1 to 3, version 1,
                    // all with State 2.
                    Id = new IdVersion(1, 1),
                    Name = "1-5",
                    State = 2,
                },
                new Domain.Models.Filter()
                {
                    Id = new IdVersion(2, 1),
                    Name = "6-12",
                    State = 2,
                },
                new Domain.Models.Filter()
                {
                    Id = new IdVersion(3, 1),
                    Name = "13+",
                    State = 2,
                }
            };

            // Disease names are loaded with the same language and state settings as the
            // point-of-care names.
            var diseases = await GetDiseaseNameSelect(new Domain.Models.Lists.ListModel(){Lang = model.Lang, OnlyPublishState = false});

            return (recordStates, ages, pointOfCarenames, diseases);
        }

    }
}
