/*
 * Contact type search filter that adds an id list and a name to BaseSearch.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactTypes;

public class ContactTypeSearchModel : BaseSearch
{
    public IEnumerable<int> ContactTypeIds { get; set; }
    public string Name { get; set; }
}
