/*
 * Checklist question search that adds an optional object type filter to BaseSearch.
 */
#nullable disable
namespace Torsavex.CES.API.Core.Domain.Models.CheckLists
{
    public class CheckListQuestionSearchModel : BaseSearch
    {
        public int? ObjectTypeId { get; set; }
    }
}
