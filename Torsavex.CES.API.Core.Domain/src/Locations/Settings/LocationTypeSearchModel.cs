namespace Torsavex.CES.API.Core.Domain.Models.Locations.Settings
{
    /// <summary>
    /// Search filters for location types; filters left null are not applied.
    /// </summary>
    public class LocationTypeSearchModel : BaseSearch
    {
        public IEnumerable<int> LocationTypeIds { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
