/*
 * Flat contact type row that carries a single Name and Description, with no language.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactTypes;

public class ContactTypeResultModel
{
    public int ContactTypeId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}
