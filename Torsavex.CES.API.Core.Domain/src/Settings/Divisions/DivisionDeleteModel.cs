/*
 * Request to delete one division by its required id.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.Divisions;

public class DivisionDeleteModel : UserRequester
{
    [Required]
    public int? DivisionId { get; set; }
}
