/*
 * Request to change the texts of an existing business event, keyed by its id.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.BusinessEvents;

public class BusinessEventUpdateModel : UserRequester
{
    /// <summary>
    /// Nullable so that an omitted id arrives as null and fails Required, instead of binding as 0.
    /// </summary>
    [Required]
    public int? BusinessEventId { get; set; }
    /// <summary>
    /// This list has no Required or MinLength, so it may be omitted.
    /// </summary>
    [LanguageArray(false)]
    public IEnumerable<BusinessEventTextModel> Texts { get; set; }
}
