/*
 * Search filters for service related types on top of BaseSearch; every filter is nullable and
 * optional.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

public class ServiceRelatedTypeSearchModel : BaseSearch
{
    public IEnumerable<int>? ServiceRelatedTypeIds { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
}
