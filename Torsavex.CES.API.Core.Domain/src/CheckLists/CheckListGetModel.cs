/*
 * Request for the checklist of one object type, whose id must be given.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.CheckLists
{
    public class CheckListGetModel : UserRequester
    {
        [Required]
        public int? ObjectTypeId { get; set; }
    }
}
