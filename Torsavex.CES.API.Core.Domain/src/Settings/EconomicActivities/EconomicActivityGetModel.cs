/*
 * Request to read one economic activity by its required id.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.EconomicActivities;
using System.ComponentModel.DataAnnotations;

public class EconomicActivityGetModel : UserRequester
{
    [Required]
    public int? EconomicActivityId { get; set; }
}
