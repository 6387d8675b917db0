/*
 * One checklist question as returned: its id, its position in the list and its per-language texts.
 */
#nullable disable
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.CheckLists
{
    public class CheckListGetResultModel
    {
        public int Id { get; set; }
        public int Order { get; set; }
        public IEnumerable<CheckListQuestionTextModel> QuestionTexts { get; set; }
    }
}
