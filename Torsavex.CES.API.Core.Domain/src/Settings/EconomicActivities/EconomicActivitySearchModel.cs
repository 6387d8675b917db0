using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.EconomicActivities;

/// <summary>
/// Economic activity filter that adds an id list, each Cae level and CaeDesignation to BaseSearch;
/// every field here is optional.
/// </summary>
public class EconomicActivitySearchModel : BaseSearch
{
    public IEnumerable<int> EconomicActivityIds { get; set; }
    public string CaeSection { get; set; }
    public int? CaeDivision { get; set; }
    public int? CaeGroup { get; set; }
    public int? CaeClass { get; set; }
    public int? CaeSubclass { get; set; }
    public string CaeDesignation { get; set; }
}
