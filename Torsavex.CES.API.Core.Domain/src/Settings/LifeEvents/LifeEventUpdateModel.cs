/*
 * Request to change the texts of an existing life event, keyed by its id.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.LifeEvents;

public class LifeEventUpdateModel : UserRequester
{
    /// <summary>
    /// Nullable so that an omitted id fails Required rather than becoming 0.
    /// </summary>
    [Required]
    public int? LifeEventId { get; set; }
    /// <summary>
    /// This list has no Required or MinLength, so it may be omitted.
    /// </summary>
    [LanguageArray(false)]
    public IEnumerable<LifeEventTextModel> Texts { get; set; }
}
