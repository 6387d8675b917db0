/*
 * Request to read one life event by its required id.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.LifeEvents;
using System.ComponentModel.DataAnnotations;

public class LifeEventGetModel : UserRequester
{
    [Required]
    public int? LifeEventId { get; set; }
}
