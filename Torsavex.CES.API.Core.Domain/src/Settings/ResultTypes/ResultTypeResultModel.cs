/*
 * Flat result type row with a single Name and Description.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.ResultTypes;

public class ResultTypeResultModel
{
    public int ResultTypeId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}
