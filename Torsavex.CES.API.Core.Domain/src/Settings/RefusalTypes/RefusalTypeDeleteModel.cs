/*
 * Request to delete one refusal type by its required id.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.RefusalTypes;

public class RefusalTypeDeleteModel : UserRequester
{
    [Required]
    public int? RefusalTypeId { get; set; }
}
