/*
 * State-support settings of a service; System.Text.Json leaves out IsStateSupport and ProcessId
 * when they are null, but still writes Url and ExternalSystemId as null.
 */
using System.Text.Json.Serialization;

namespace Torsavex.CES.API.Core.Domain.Models.Services;

public class ServiceSupportModel
{
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public bool? IsStateSupport { get; set; }
    public string? Url { get; set; }
    public string? ExternalSystemId { get; set; }
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? ProcessId { get; set; }
}
