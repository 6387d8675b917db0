/*
 * Links a point of care version to a service version; the ids are nullable, so [Required] rejects
 * a missing value instead of letting it default to 0.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.ServiceAssociation;

public class ServiceAssociationAddModel: UserRequester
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
