/*
 * Request to read one refusal type by its required id.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.RefusalTypes;
using System.ComponentModel.DataAnnotations;

public class RefusalTypeGetModel : UserRequester
{
    [Required]
    public int? RefusalTypeId { get; set; }
}
