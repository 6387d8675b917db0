/*
 * Legislation search filter that adds an id list and a name to BaseSearch.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;

public class LegislationSearchModel : BaseSearch
{
    public IEnumerable<int> LegislationIds { get; set; }
    public string Name { get; set; }
}
