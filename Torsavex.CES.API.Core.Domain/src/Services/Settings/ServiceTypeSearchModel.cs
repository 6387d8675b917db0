/*
 * Search filters for service types on top of BaseSearch; every filter is nullable and optional.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

public class ServiceTypeSearchModel : BaseSearch
{
    public IEnumerable<int>? ServiceTypeIds { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
}
