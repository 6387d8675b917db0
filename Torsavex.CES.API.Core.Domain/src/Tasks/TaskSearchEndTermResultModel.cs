/*
 * Task row shaped like the task result but with StartDate and EndDate added and no duplicate
 * probability.
 */
using System;
using System.Text.Json.Serialization;

namespace Torsavex.CES.API.Core.Domain.Models.Tasks;

public class TaskSearchEndTermResultModel
{
    public int ObjectTypeId { get; set; }
    public IdVersion Id { get; set; }
    public IdVersion Organization { get; set; }
    public string Name { get; set; }
    public int? RecordStateTypeId { get; set; }
    public string? RecordStateType { get; set; }
    /// <summary>
    /// Code and UpdatedBy are omitted from the JSON when null, but both dates are written even when
    /// null.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Code { get; set; }
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? UpdatedBy { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
}
