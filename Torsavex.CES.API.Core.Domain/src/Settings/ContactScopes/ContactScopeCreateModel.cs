/*
 * Request to create a contact scope from its per-language texts; at least one text entry must be
 * sent.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactScopes;

public class ContactScopeCreateModel : UserRequester
{
    [LanguageArray(true)]
    [Required]
    [MinLength(1)]
    public IEnumerable<ContactScopeTextModel> Texts { get; set; }
}
