/*
 * Request to change an economic activity identified by a required id.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.EconomicActivities;

public class EconomicActivityUpdateModel : UserRequester
{
    [Required]
    public int? EconomicActivityId { get; set; }
    /// <summary>
    /// The section stays required on update, but the four numeric levels below are optional here,
    /// unlike in the create request.
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string CaeSection { get; set; }
    public int? CaeDivision { get; set; }
    public int? CaeGroup { get; set; }
    public int? CaeClass { get; set; }
    public int? CaeSubclass { get; set; }
    /// <summary>
    /// This list has no Required or MinLength, so an update may omit the texts.
    /// </summary>
    [LanguageArray(false)]
    public IEnumerable<EconomicActivityTextModel> Texts { get; set; }
}
