/*
 * Virtual-channel settings of a service; System.Text.Json leaves out IsVirtual and ProcessId when
 * they are null, while Url, ExternalSystemId and CanExecutedByThirdParty are written even when
 * null.
 */
using System.Text.Json.Serialization;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

public class ServiceVirtualModel
{
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public bool? IsVirtual { get; set; }
    public string? Url { get; set; }
    public string? ExternalSystemId { get; set; }
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? ProcessId { get; set; }
    public bool? CanExecutedByThirdParty { get; set; }
}
