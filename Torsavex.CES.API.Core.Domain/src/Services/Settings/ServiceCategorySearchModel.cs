/*
 * Search filters for service categories on top of BaseSearch, including a filter by parent id;
 * every filter is nullable and optional.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

public class ServiceCategorySearchModel : BaseSearch
{
    public IEnumerable<int>? ServiceCategoryIds { get; set; }
    public IEnumerable<int>? ServiceCategoryParentIds { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
}
