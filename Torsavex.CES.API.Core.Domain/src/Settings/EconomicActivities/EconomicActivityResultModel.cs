/*
 * Flat economic activity row with the Cae codes and two separate designation strings,
 * CaeDesignation and Designation, and no language field.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.EconomicActivities;
using System.ComponentModel.DataAnnotations;

public class EconomicActivityResultModel
{
    public int EconomicActivityId { get; set; }
    public string CaeSection { get; set; }
    public int? CaeDivision { get; set; }
    public int? CaeGroup { get; set; }
    public int? CaeClass { get; set; }
    public int? CaeSubclass { get; set; }
    public string CaeDesignation { get; set; }
    public string Designation { get; set; }
}
