/*
 * Flat business event row that carries both level texts as plain strings, with no language field.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.BusinessEvents;

public class BusinessEventResultModel
{
    public int BusinessEventId { get; set; }
    public string BusinessEventLevel1 { get; set; }
    public string BusinessEventLevel2 { get; set; }
}
