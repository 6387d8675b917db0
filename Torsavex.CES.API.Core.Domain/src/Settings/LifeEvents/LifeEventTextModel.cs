/*
 * Life event text for one language; both Language and LifeEventLevel1 reject null, empty and
 * whitespace-only values.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.LifeEvents;
using System.ComponentModel.DataAnnotations;

public class LifeEventTextModel
{
    [Required(AllowEmptyStrings = false)]
    public string Language { get; set; }

    [Required(AllowEmptyStrings = false)]
    public string LifeEventLevel1 { get; set; }
}
