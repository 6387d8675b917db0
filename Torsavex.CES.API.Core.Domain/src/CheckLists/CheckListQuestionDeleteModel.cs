/*
 * Request to delete one checklist question by its required id.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.CheckLists
{
    public class CheckListQuestionDeleteModel : UserRequester
    {
        [Required]
        public int? CheckListQuestionId { get; set; }
    }
}
