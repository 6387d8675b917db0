/*
 * Request to add a question to an object type's checklist. Only the object type id is required, so
 * Order and QuestionTexts may be omitted.
 */
#nullable disable
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.CheckLists
{
    public class CheckListQuestionAddModel : UserRequester
    {
        [Required]
        public int? ObjectTypeId { get; set; }
        public int? Order { get; set; }
        public IEnumerable<CheckListQuestionTextModel> QuestionTexts { get; set; }
    }
}
