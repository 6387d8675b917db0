/*
 * Request to read one business event, identified by a required id.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.BusinessEvents;
using System.ComponentModel.DataAnnotations;

public class BusinessEventGetModel : UserRequester
{
    [Required]
    public int? BusinessEventId { get; set; }
}
