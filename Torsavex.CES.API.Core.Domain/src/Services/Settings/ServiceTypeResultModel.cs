/*
 * Service type as returned: its id plus its TextModel list.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Services.Settings;

public class ServiceTypeResultModel
{
    public int ServiceTypeId { get; set; }
    public IEnumerable<TextModel>? Texts { get; set; }
}
