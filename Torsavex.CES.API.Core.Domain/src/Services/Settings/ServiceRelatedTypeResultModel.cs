/*
 * Service related type as returned: its id plus its TextModel list.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

public class ServiceRelatedTypeResultModel
{
    public int ServiceRelatedTypeId { get; set; }
    public IEnumerable<TextModel>? Texts { get; set; }
}
