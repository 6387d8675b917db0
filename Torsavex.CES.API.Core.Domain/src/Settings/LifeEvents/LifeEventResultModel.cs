/*
 * Flat life event row with a single level text and no language.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.LifeEvents;

public class LifeEventResultModel
{
    public int LifeEventId { get; set; }
    public string LifeEventLevel1 { get; set; }
}
