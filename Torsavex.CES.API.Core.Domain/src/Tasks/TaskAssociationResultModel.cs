/*
 * Row linking a service to a point of care. Each side is given as an IdVersion with its name, its
 * owning organization and name, and a record state id with its state text.
 */
using System;
using System.Text.Json.Serialization;

namespace Torsavex.CES.API.Core.Domain.Models.Tasks;

[Serializable]
public class TaskAssociationResultModel
{
    /// <summary>
    /// Service is the only non-nullable IdVersion here; the point of care and both organizations
    /// may be null.
    /// </summary>
    public IdVersion Service { get; set; }
    public string? ServiceName { get; set; }
    public IdVersion? ServiceOrganization { get; set; }
    public string? ServiceOrganizationName { get; set; }
    /// <summary>
    /// Both state ids are non-nullable ints, so they default to 0 when not filled in, while their
    /// texts may be null.
    /// </summary>
    public int ServiceRecordStateTypeId { get; set; }
    public string? ServiceRecordStateType { get; set; }
    public IdVersion? PointOfCare { get; set; }
    public string? PointOfCareName { get; set; }
    public IdVersion? PointOfCareOrganization { get; set; }
    public string? PointOfCareOrganizationName { get; set; }
    public int PointOfCareRecordStateTypeId { get; set; }
    public string? PointOfCareRecordStateType { get; set; }
    /// <summary>
    /// Left out of the JSON output when null; every other property is written even when it is null.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? UpdatedBy { get; set; }
}
