/*
 * Result type search filter that adds an id list and a name to BaseSearch.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.ResultTypes;

public class ResultTypeSearchModel : BaseSearch
{
    public IEnumerable<int> ResultTypeIds { get; set; }
    public string Name { get; set; }
}
