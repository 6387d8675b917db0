/*
 * Parameter search that adds only a name filter to BaseSearch.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Parameters
{
    public class ParameterSearchModel : BaseSearch
    {
        public string Name { get; set; }
    }
}
