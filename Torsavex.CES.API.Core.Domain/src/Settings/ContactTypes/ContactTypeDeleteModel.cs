/*
 * Request to delete one contact type by its required id.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactTypes;

public class ContactTypeDeleteModel : UserRequester
{
    [Required]
    public int? ContactTypeId { get; set; }
}
