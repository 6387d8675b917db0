/*
 * Recipient data carried inside ServiceGetResultModel.Recipients and
 * ServiceUpdateModel.Recipients; every field is nullable, so a recipient can be sent with only
 * some fields filled.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Recipients;

/// <summary>
/// Modelo utilizado nos serviços
/// </summary>
public class RecipientModel
{
    public int? RecipientId { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public bool? InformationLevel { get; set; }
    public int? RecipientTypeId { get; set; }
    public string? RecipientType { get; set; }
}
