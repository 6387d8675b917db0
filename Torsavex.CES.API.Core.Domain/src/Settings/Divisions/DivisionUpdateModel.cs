/*
 * Request to rename a division; the id is required, but Name has no validation.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.Divisions;
using System.ComponentModel.DataAnnotations;

public class DivisionUpdateModel : UserRequester
{
    [Required]
    public int? DivisionId { get; set; }
    public string Name { get; set; }
}
