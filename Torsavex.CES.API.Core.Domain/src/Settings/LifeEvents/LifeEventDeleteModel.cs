/*
 * Request to delete one life event by its required id.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.LifeEvents;

public class LifeEventDeleteModel : UserRequester
{
    [Required]
    public int? LifeEventId { get; set; }
}
