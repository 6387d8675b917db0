/*
 * Request to edit a checklist question. Only its id is required, so Order and QuestionTexts may
 * each be left out.
 */
#nullable disable
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.CheckLists
{
    public class CheckListQuestionUpdateModel : UserRequester
    {
        [Required]
        public int? CheckListQuestionId { get; set; }
        public int? Order { get; set; }
        public IEnumerable<CheckListQuestionTextModel> QuestionTexts { get; set; }
    }
}
