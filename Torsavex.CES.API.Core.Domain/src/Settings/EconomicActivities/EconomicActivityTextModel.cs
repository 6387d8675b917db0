/*
 * Designation of an economic activity in one language; both fields must be non-blank.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.EconomicActivities;
using System.ComponentModel.DataAnnotations;

public class EconomicActivityTextModel
{
    [Required(AllowEmptyStrings = false)]
    public string Language { get; set; }

    [Required(AllowEmptyStrings = false)]
    public string Designation { get; set; }
}
