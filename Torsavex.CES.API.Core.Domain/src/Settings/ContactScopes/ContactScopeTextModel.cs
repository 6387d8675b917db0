/*
 * Contact scope texts for one language; Language and Name must be non-blank, and Description is
 * optional.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactScopes;
using System.ComponentModel.DataAnnotations;

public class ContactScopeTextModel
{
    [Required(AllowEmptyStrings = false)]
    public string Language { get; set; }

    [Required(AllowEmptyStrings = false)]
    public string Name { get; set; }
    public string? Description { get; set; }
}
