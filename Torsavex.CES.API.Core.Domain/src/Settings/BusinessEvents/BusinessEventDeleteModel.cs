/*
 * Request to delete one business event, identified by an id that must be present.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.BusinessEvents;

public class BusinessEventDeleteModel : UserRequester
{
    [Required]
    public int? BusinessEventId { get; set; }
}
