namespace Torsavex.CES.API.Core.Domain.Models.Locations
{
    /// <summary>
    /// Search filters for locations; filters left null are not applied.
    /// </summary>
    public class LocationSearchModel : BaseSearch
    {
        public string Code { get; set; }
        public string Abreviation { get; set; }
        public int? LocationTypeId { get; set; }
        /// <summary>
        /// A list of states, so one search can cover several record states.
        /// </summary>
        public List<int> RecordStateIds { get; set; }
        public IdVersion Organization { get; set; }
        public string Address { get; set; }
        public string ZipCode { get; set; }
        public string Locality { get; set; }
        public int? IslandId { get; set; }
        public int? CountyId { get; set; }
        public int? ParishId { get; set; }
        /// <summary>
        /// Defaults to true, so a search that omits it returns only active locations; send null to
        /// include both.
        /// </summary>
        public bool? Active { get; set; } = true;
    }
}
