/*
 * Division row holding its id and its name.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Settings.Divisions;

public class DivisionResultModel
{
    public int DivisionId { get; set; }
    public string Name { get; set; }
}
