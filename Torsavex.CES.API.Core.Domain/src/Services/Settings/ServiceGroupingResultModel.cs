/*
 * Service grouping as returned: its id plus its TextModel list.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

public class ServiceGroupingResultModel
{
    public int ServiceGroupingId { get; set; }
    public IEnumerable<TextModel>? Texts { get; set; }
}
