/*
 * Checklist question as returned by a search: the get result's fields plus the object type the
 * question belongs to.
 */
#nullable disable
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.CheckLists
{
    public class CheckListSearchResultModel
    {
        public int Id { get; set; }
        public int Order { get; set; }
        public IEnumerable<CheckListQuestionTextModel> QuestionTexts { get; set; }
        public int? ObjectTypeId { get; set; }
    }
}
