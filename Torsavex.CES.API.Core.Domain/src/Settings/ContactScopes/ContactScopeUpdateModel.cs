/*
 * Request to change the texts of an existing contact scope, keyed by its id.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactScopes;

public class ContactScopeUpdateModel : UserRequester
{
    /// <summary>
    /// Nullable so that a missing id fails Required rather than defaulting to 0.
    /// </summary>
    [Required]
    public int? ContactScopeId { get; set; }
    /// <summary>
    /// This list has no Required or MinLength, so it may be left out.
    /// </summary>
    [LanguageArray(false)]
    public IEnumerable<ContactScopeTextModel> Texts { get; set; }
}
