/*
 * Task list row for one object of the kind given by ObjectTypeId, with its IdVersion id,
 * organization, name and an optional record state.
 */
using System;
using System.Text.Json.Serialization;

namespace Torsavex.CES.API.Core.Domain.Models.Tasks;

/// <summary>
/// This attribute does not affect System.Text.Json; the JsonIgnore conditions below control the
/// JSON shape.
/// </summary>
[Serializable]
public class TaskResultModel
{
    public int ObjectTypeId { get; set; }
    public IdVersion Id { get; set; }
    public IdVersion Organization { get; set; }
    public string Name { get; set; }
    public int? RecordStateTypeId { get; set; }
    public string? RecordStateType { get; set; }
    /// <summary>
    /// DuplicateProbability, Code and UpdatedBy are dropped from the JSON when null, so clients see
    /// them only when they are set.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? DuplicateProbability { get; set; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Code { get; set; }
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? UpdatedBy { get; set; }
}
