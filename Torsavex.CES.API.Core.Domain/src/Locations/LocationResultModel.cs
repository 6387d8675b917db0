namespace Torsavex.CES.API.Core.Domain.Models.Locations
{
    /// <summary>
    /// A location as listed by the search, with names in the user's language.
    /// </summary>
    public class LocationResultModel
    {
        public int LocationId { get; set; }
        public int LocationVersion { get; set; }
        /// <summary>
        /// Nullable, so a listed location may have no approved version.
        /// </summary>
        public int? LocationApprovedVersion { get; set; }
        public string Code { get; set; }
        public string Location { get; set; }
        public string Abreviation { get; set; }
        public int? LocationTypeId { get; set; }
        public string LocationType { get; set; }
        /// <summary>
        /// The state and type fields each come as an id plus its name in the user's language.
        /// </summary>
        public int? RecordStateTypeId { get; set; }
        public string RecordStateType { get; set; }
        public int? OrganizationId { get; set; }
        public int? OrganizationVersion { get; set; }
        public string Organization { get; set; }
        public string Address { get; set; }
        public string ZipCode { get; set; }
        /// <summary>
        /// Island, County and Parish each come as an id plus its name; any of them may be null.
        /// </summary>
        public int? IslandId { get; set; }
        public string Island { get; set; }
        public int? CountyId { get; set; }
        public string County { get; set; }
        public int? ParishId { get; set; }
        public string Parish { get; set; }
        public bool? Active { get; set; }
    }
}
