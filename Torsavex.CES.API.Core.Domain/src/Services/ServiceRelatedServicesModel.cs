/*
 * Entry in a service's ServiceRelated list; the two ids are required, and the two names are
 * optional display text.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

public class ServiceRelatedServicesModel
{
    [Required]
    public int? ServiceId { get; set; }
    public string? ServiceName { get; set; }
    [Required]
    public int? ServiceRelatedTypeId { get; set; }
    public string? ServiceRelatedTypeName { get; set; }
}
