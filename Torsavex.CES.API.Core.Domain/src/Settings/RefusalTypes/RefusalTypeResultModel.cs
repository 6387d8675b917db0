/*
 * Flat refusal type row that carries a single Name and Description, with no language.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.RefusalTypes;

public class RefusalTypeResultModel
{
    public int RefusalTypeId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}
