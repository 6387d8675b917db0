/*
 * Request to delete one legislation entry by its required id.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;

public class LegislationDeleteModel : UserRequester
{
    [Required]
    public int? LegislationId { get; set; }
}
