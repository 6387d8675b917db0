/*
 * Flattened association row: the service and point of care keys, the point of care's code, names
 * and channel type, its owning organization, and the record-state id and text for both the service
 * and the point of care. Unlike the request models, its four keys are non-nullable ints and
 * default to 0 when unset.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Services.ServiceAssociation;

public class ServiceAssociationResultModel : UserRequester
{
    public int ServiceId { get; set; }
    public int ServiceVersion { get; set; }
    public int PointOfCareId { get; set; }
    public int PointOfCareVersion { get; set; }
    public bool External { get; set; }
    public string? PointOfCareCode { get; set; }
    public string? PointOfCareName { get; set; }
    public string? PointOfCareAbreviation { get; set; }
    public int? PointOfCareChannelTypeId { get; set; }
    public string? PointOfCareChannelType { get; set; }
    public int? PointOfCareOrganizationId { get; set; }
    public int? PointOfCareOrganizationVersion { get; set; }
    public string? PointOfCareOrganization { get; set; }
    public int? ServiceRecordStateTypeId { get; set; }
    public string ServiceRecordStateType { get; set; }
    public int? PointOfCareRecordStateTypeId { get; set; }
    public string? PointOfCareRecordStateType { get; set; }
}
