/*
 * Division search filter that adds an id list and a name to BaseSearch.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.Divisions;

public class DivisionSearchModel : BaseSearch
{
    public IEnumerable<int> DivisionIds { get; set; }
    public string Name { get; set; }
}
