/*
 * Search filters for service groupings on top of BaseSearch; every filter is nullable and
 * optional.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

public class ServiceGroupingSearchModel : BaseSearch
{
    public IEnumerable<int>? ServiceGroupingIds { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
}
