/*
 * Request to change the texts of an existing refusal type, keyed by its id.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.RefusalTypes;

public class RefusalTypeUpdateModel : UserRequester
{
    /// <summary>
    /// Nullable so that a missing id fails Required rather than binding as 0.
    /// </summary>
    [Required]
    public int? RefusalTypeId { get; set; }
    /// <summary>
    /// This list has no Required or MinLength, so it may be omitted.
    /// </summary>
    [LanguageArray(false)]
    public IEnumerable<RefusalTypeTextModel> Texts { get; set; }
}
