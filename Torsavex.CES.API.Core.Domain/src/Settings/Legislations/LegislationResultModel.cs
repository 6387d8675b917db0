/*
 * Flat legislation row with Code, an optional Url, and a single Name and Description.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;

public class LegislationResultModel
{
    public int LegislationId { get; set; }
    public string Code { get; set; }
    public string? Url { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}
