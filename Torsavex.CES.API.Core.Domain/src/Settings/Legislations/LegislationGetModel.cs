/*
 * Request to read one legislation entry by its required id.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;
using System.ComponentModel.DataAnnotations;

public class LegislationGetModel : UserRequester
{
    [Required]
    public int? LegislationId { get; set; }
}
