/*
 * Result type texts for one language; Language and Name must be non-blank, and Description is not
 * validated.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.ResultTypes;
using System.ComponentModel.DataAnnotations;

public class ResultTypeTextModel
{
    [Required(AllowEmptyStrings = false)]
    public string Language { get; set; }

    [Required(AllowEmptyStrings = false)]
    public string Name { get; set; }
    public string Description { get; set; }
}
