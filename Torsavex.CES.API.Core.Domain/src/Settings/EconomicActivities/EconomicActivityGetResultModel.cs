/*
 * Full economic activity: the Cae section, four nullable numeric levels, a CaeDesignation string
 * and the per-language designation texts.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.EconomicActivities;
using System.ComponentModel.DataAnnotations;

public class EconomicActivityGetResultModel
{
    public int EconomicActivityId { get; set; }
    public string CaeSection { get; set; }
    public int? CaeDivision { get; set; }
    public int? CaeGroup { get; set; }
    public int? CaeClass { get; set; }
    public int? CaeSubclass { get; set; }
    /// <summary>
    /// A single designation string, held next to the per-language Texts list.
    /// </summary>
    public string CaeDesignation { get; set; }
    public IEnumerable<EconomicActivityTextModel> Texts { get; set; }
}
