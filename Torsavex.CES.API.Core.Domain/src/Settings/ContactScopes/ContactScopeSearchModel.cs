/*
 * Contact scope search filter that adds an id list and a name to BaseSearch.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactScopes;

public class ContactScopeSearchModel : BaseSearch
{
    public IEnumerable<int> ContactScopeIds { get; set; }
    public string Name { get; set; }
}
