/*
 * Legislation texts for one language; only Language is validated, and Name and Description may be
 * null.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;
using System.ComponentModel.DataAnnotations;

public class LegislationTextModel
{
    [Required(AllowEmptyStrings = false)]
    public string Language { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
}
