/*
 * Request to read one division by its required id.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.Divisions;
using System.ComponentModel.DataAnnotations;

public class DivisionGetModel : UserRequester
{
    [Required]
    public int? DivisionId { get; set; }
}
