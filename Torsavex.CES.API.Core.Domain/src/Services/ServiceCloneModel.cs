/*
 * Clone request; neither field carries [Required], unlike the other service requests.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Services;

public class ServiceCloneModel: UserRequester
{
    public int? ServiceId { get; set; }
    public int? ServiceVersion { get; set; }
}
