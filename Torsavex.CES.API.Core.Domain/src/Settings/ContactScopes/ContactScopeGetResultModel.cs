/*
 * Result of reading one contact scope: its id and its per-language text entries.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactScopes;

public class ContactScopeGetResultModel
{
    public int ContactScopeId { get; set; }
    public IEnumerable<ContactScopeTextModel> Texts { get; set; }
}
