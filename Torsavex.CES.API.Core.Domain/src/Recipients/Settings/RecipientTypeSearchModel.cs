/*
 * Search filters for recipient types, added on top of BaseSearch; every filter is nullable and has
 * no validation attribute, so any of them can be left out.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Recipients.Settings;

public class RecipientTypeSearchModel : BaseSearch
{
    /// <summary>
    /// Identificadores
    /// </summary>
    public IEnumerable<int>? RecipientTypeIds { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
}
