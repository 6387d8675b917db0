/*
 * Business event texts for one language; Language and BusinessEventLevel1 reject null, empty and
 * whitespace-only values.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.BusinessEvents;
using System.ComponentModel.DataAnnotations;

public class BusinessEventTextModel
{
    [Required(AllowEmptyStrings = false)]
    public string Language { get; set; }

    [Required(AllowEmptyStrings = false)]
    public string BusinessEventLevel1 { get; set; }

    /// <summary>
    /// Optional and not validated, so null or empty passes.
    /// </summary>
    public string BusinessEventLevel2 { get; set; }
}
