/*
 * Decision on a point of care to service association, keyed by the same four ids.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Services.ServiceAssociation;
public class ServiceAssociationApproveModel : UserRequester
{
    [Required]
    public int? PointOfCareId { get; set; }
    [Required]
    public int? PointOfCareVersion { get; set; }
    [Required]
    public int? ServiceId { get; set; }
    [Required]
    public int? ServiceVersion { get; set; }
    /// <summary>
    /// Starts as false, so an omitted value still passes [Required]; only an explicit null fails
    /// it.
    /// </summary>
    [Required]
    public bool? Approve { get; set; } = false;
}
