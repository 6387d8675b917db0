/*
 * Request to delete one result type by its required id.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.ResultTypes;

public class ResultTypeDeleteModel : UserRequester
{
    [Required]
    public int? ResultTypeId { get; set; }
}
