/*
 * Request to read one contact type by its required id.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.ContactTypes;
using System.ComponentModel.DataAnnotations;

public class ContactTypeGetModel : UserRequester
{
    [Required]
    public int? ContactTypeId { get; set; }
}
