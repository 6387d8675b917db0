/*
 * Request to create a division from a name that must be non-blank.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.Divisions;
using System.ComponentModel.DataAnnotations;

public class DivisionCreateModel : UserRequester
{
    [Required(AllowEmptyStrings = false)]
    public string Name { get; set; }
}
