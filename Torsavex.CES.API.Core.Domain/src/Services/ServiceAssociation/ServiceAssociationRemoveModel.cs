/*
 * Removes a point of care to service association, keyed by the same four nullable, required ids as
 * the add request.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.ServiceAssociation;

public class ServiceAssociationRemoveModel : UserRequester
{
    [Required]
    public int? PointOfCareId { get; set; }
    [Required]
    public int? PointOfCareVersion { get; set; }
    [Required]
    public int? ServiceId { get; set; }
    [Required]
    public int? ServiceVersion { get; set; }
}
