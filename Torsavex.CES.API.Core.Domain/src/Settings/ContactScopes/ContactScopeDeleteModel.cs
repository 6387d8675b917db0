/*
 * Request to delete one contact scope, identified by an id that must be present.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactScopes;

public class ContactScopeDeleteModel : UserRequester
{
    [Required]
    public int? ContactScopeId { get; set; }
}
