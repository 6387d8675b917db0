/*
 * One language's wording of a checklist question. AllowEmptyStrings false makes Required reject
 * empty or whitespace-only Language and Question values, while DefaultAnswer is optional.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Torsavex.CES.API.Core.Domain.Models.CheckLists
{
    public class CheckListQuestionTextModel
    {
        [Required(AllowEmptyStrings = false)]
        public string Language { get; set; }
        [Required(AllowEmptyStrings = false)]
        public string Question { get; set; }
        public string DefaultAnswer { get; set; }
    }
}
