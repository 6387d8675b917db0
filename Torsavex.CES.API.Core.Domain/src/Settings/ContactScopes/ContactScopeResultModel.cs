/*
 * Flat contact scope row that carries a single Name and Description, with no language field.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactScopes;

public class ContactScopeResultModel
{
    public int ContactScopeId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}
