/*
 * Reads, searches, creates, updates and soft-deletes check-list questions for object types through
 * one repository, wrapping each result in a GenericApiResponse. A question has an Order and a set
 * of per-language texts, each holding a question and a default answer. Reads and searches skip
 * rows flagged Deleted, and deleting only sets that flag. Search builds its query inside the
 * callback given to PagingModel.ExecuteAsync and returns the paging object as Data. Updates
 * replace the whole text set rather than merging it.
 */
using Torsavex.CES.API.Core.Data.Entities.CheckLists;
using Torsavex.CES.API.Core.Data.Interfaces.CheckLists;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.CheckLists;
using Torsavex.CES.API.Core.Services.Interfaces.CheckLists;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Torsavex.CES.API.Core.Services.Services.CheckLists
{
    public class CheckListService : ICheckListService
    {
        private readonly ICheckListRepository _checkListRepository;

        public CheckListService(ICheckListRepository checkListRepository)
        {
            _checkListRepository = checkListRepository;
        }

        public async Task<GenericApiResponse> GetCheckListAsync(CheckListGetModel model)
        {
            // Keeps non-deleted rows of the requested object type, sorts them ascending by Order
            // and projects each with all its language texts. The query is materialised by the
            // ToList call in the return statement.
            var queryAsync = _checkListRepository.Select()
                .Include(x => x.CheckListTexts)
                .Where(c => c.FkObjectTypeId == model.ObjectTypeId && !c.Deleted)
                .OrderBy(c => c.Order)
                .Select(r => new CheckListGetResultModel
                {
                    Id = r.PkCheckListId,
                    Order = r.Order,
                    QuestionTexts = r.CheckListTexts.Select(t => new CheckListQuestionTextModel
                    {
                        Language = t.Language,
                        Question = t.Question,
                        DefaultAnswer = t.DefaultAnswer
                    })
                });

            return new GenericApiResponse(ErrorCodes.Succes) { Data = queryAsync.ToList() };
        }

        public async Task<GenericApiResponse> SearchCheckListQuestionAsync(CheckListQuestionSearchModel model)
        {
            //Sort default
            var sortBy = model.SortBy;
            // Without a sort key, results are ordered by ObjectTypeId, passed to OrderByHelper as
            // a property name string.
            if (string.IsNullOrEmpty(model.SortBy)) { sortBy = nameof(CheckListSearchResultModel.ObjectTypeId); }

            var paging = new PagingModel<CheckListSearchResultModel>(model.PageNumber, model.PageSize);

            await paging.ExecuteAsync(async () =>
            {
                var queryAsync = _checkListRepository.Select()
                .Include(x => x.CheckListTexts)
                .Where(o => !o.Deleted);

                // A null ObjectTypeId means no type filter, so every non-deleted question is
                // searched.
                if (model.ObjectTypeId != null)
                {
                    queryAsync = queryAsync.Where(o => o.FkObjectTypeId == model.ObjectTypeId);
                }

                // The projected query is assigned to paging.QueryAsync rather than run here. The
                // projection carries ObjectTypeId so that it can serve as the default sort key.
                paging.QueryAsync = OrderByHelper.OrderBy(queryAsync.AsQueryable().Select(r => new CheckListSearchResultModel
                {
                    Id = r.PkCheckListId,
                    Order = r.Order,
                    QuestionTexts = r.CheckListTexts.Select(t => new CheckListQuestionTextModel
                    {
                        Language = t.Language,
                        Question = t.Question,
                        DefaultAnswer = t.DefaultAnswer
                    }),
                    ObjectTypeId = r.FkObjectTypeId

                }), sortBy);
            });

            return new GenericApiResponse(ErrorCodes.Succes) { Data = paging };
        }

        public async Task<GenericApiResponse> AddCheckListQuestionAsync(CheckListQuestionAddModel model)
        {
            // ObjectTypeId is read with .Value, so a null value throws InvalidOperationException
            // before anything is saved. Without an Order, the question goes after existing ones:
            // with three rows already for the type, Order becomes 4. The count has no Deleted
            // filter, so deleted rows are included. A null QuestionTexts leaves CheckListTexts
            // null.
            var checkList = new CheckList
            {
                FkObjectTypeId = model.ObjectTypeId.Value,
                Order = (model.Order != null) ? model.Order.GetValueOrDefault() : await _checkListRepository.Select().CountAsync(c => c.FkObjectTypeId == model.ObjectTypeId) + 1,
                CheckListTexts = model.QuestionTexts?.Select(t => new CheckListText
                {
                    Language = t.Language,
                    Question = t.Question,
                    DefaultAnswer = t.DefaultAnswer
                }).ToList(),
                Name = string.Empty,
                FkCreatedBy = model.UserIdentity.Id
            };

            await _checkListRepository.AddAsync(checkList, true);

            // The id is read from the entity after AddAsync, relying on that call having assigned
            // the generated key.
            return new GenericApiResponse(ErrorCodes.Succes) { Data = new { id = checkList.PkCheckListId } };
        }

        public async Task<GenericApiResponse> UpdateCheckListQuestionAsync(CheckListQuestionUpdateModel model)
        {
            // Texts are loaded with the question so that Clear below acts on the loaded
            // collection. The lookup ignores the Deleted flag, so a soft-deleted question can
            // still be updated.
            var checkList = _checkListRepository.Get()
                .Include(x => x.CheckListTexts)
                .FirstOrDefault(c => c.PkCheckListId == model.CheckListQuestionId);

            if (checkList == null)
            {
                return new GenericApiResponse(ErrorCodes.InformationDoesNotExists);
            }

            // Order keeps its current value when none is sent. Updated uses local server time.
            checkList.Order = (model.Order != null) ? model.Order.GetValueOrDefault() : checkList.Order;
            checkList.Updated = DateTime.Now;
            checkList.FkUpdatedBy = model.UserIdentity.Id;

            // Existing texts are always cleared, so a null or empty QuestionTexts leaves the
            // question with no texts.
            checkList.CheckListTexts.Clear();
            if (model.QuestionTexts != null)
            {
                foreach (var item in model.QuestionTexts)
                    checkList.CheckListTexts.Add(new CheckListText() { Language = item.Language, Question = item.Question, DefaultAnswer = item.DefaultAnswer });
            }

            await _checkListRepository.UpdateAsync(checkList);

            return GenericApiResponse.Ok;
        }

        public async Task<GenericApiResponse> DeleteCheckListQuestionAsync(CheckListQuestionDeleteModel model)
        {
            // The lookup ignores Deleted, so deleting an already deleted question still succeeds
            // and refreshes Updated and FkUpdatedBy.
            var checkList = _checkListRepository.Get().FirstOrDefault(c => c.PkCheckListId == model.CheckListQuestionId);
            if (checkList == null) { return new GenericApiResponse(ErrorCodes.InformationDoesNotExists); }

            // The row stays in place; the Deleted filters in the read and search methods hide it.
            checkList.Deleted = true;
            checkList.Updated = DateTime.Now;
            checkList.FkUpdatedBy = model.UserIdentity.Id;

            await _checkListRepository.UpdateAsync(checkList);

            return GenericApiResponse.Ok;
        }
    }
}
