/*
 * Request to read one contact scope, identified by a required id.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactScopes;
using System.ComponentModel.DataAnnotations;

public class ContactScopeGetModel : UserRequester
{
    [Required]
    public int? ContactScopeId { get; set; }
}
