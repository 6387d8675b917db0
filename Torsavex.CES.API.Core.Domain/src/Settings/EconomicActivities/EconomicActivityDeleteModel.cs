/*
 * Request to delete one economic activity by its required id.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.EconomicActivities;

public class EconomicActivityDeleteModel : UserRequester
{
    [Required]
    public int? EconomicActivityId { get; set; }
}
