/*
 * Request to create an economic activity from its Cae codes, which are a section string and four
 * numeric levels, plus per-language designations.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.EconomicActivities;

public class EconomicActivityCreateModel : UserRequester
{
    [Required(AllowEmptyStrings = false)]
    public string CaeSection { get; set; }

    /// <summary>
    /// Each numeric level is nullable so that an omitted value fails Required instead of binding as
    /// 0; all four must be sent.
    /// </summary>
    [Required]
    public int? CaeDivision { get; set; }
    [Required]
    public int? CaeGroup { get; set; }
    [Required]
    public int? CaeClass { get; set; }
    [Required]
    public int? CaeSubclass { get; set; }

    /// <summary>
    /// At least one designation text must be present.
    /// </summary>
    [LanguageArray(true)]
    [Required]
    [MinLength(1)]
    public IEnumerable<EconomicActivityTextModel> Texts { get; set; }
}
