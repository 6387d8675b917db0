/*
 * Request to read one result type by its required id.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.ResultTypes;
using System.ComponentModel.DataAnnotations;

public class ResultTypeGetModel : UserRequester
{
    [Required]
    public int? ResultTypeId { get; set; }
}
