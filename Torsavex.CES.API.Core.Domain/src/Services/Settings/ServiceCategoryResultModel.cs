/*
 * Service category as returned: the parent's id and name sit beside the category's own id and its
 * TextModel list.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

public class ServiceCategoryResultModel
{
    public int ServiceCategoryId { get; set; }
    public int? ServiceCategoryParentId { get; set; }
    public string? ServiceCategoryParentName { get; set; }
    public IEnumerable<TextModel>? Texts { get; set; }
}
