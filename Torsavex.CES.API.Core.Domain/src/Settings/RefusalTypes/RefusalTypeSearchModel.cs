/*
 * Refusal type search filter that adds an id list and a name to BaseSearch.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.RefusalTypes;

public class RefusalTypeSearchModel : BaseSearch
{
    public IEnumerable<int> RefusalTypeIds { get; set; }
    public string Name { get; set; }
}
