/*
 * Flattens one published location for integration searches: id and version, its type and
 * organization, the address, and island, county and parish, each id beside its name.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Integrations
{
    /// <summary>
    /// A published location, with names in the requested language.
    /// </summary>
    public class SearchLocationResultModel
    {
        /// <summary>
        /// With LocationVersion, the non-nullable key of the returned location.
        /// </summary>
        public int LocationId { get; set; }
        public int LocationVersion { get; set; }
        public string Code { get; set; }
        public string Location { get; set; }
        public string Abbreviation { get; set; }
        public int? LocationTypeId { get; set; }
        public string LocationType { get; set; }
        public int? OrganizationId { get; set; }
        public int? OrganizationVersion { get; set; }
        public string Organization { get; set; }
        public string Address { get; set; }
        public string ZipCode { get; set; }
        /// <summary>
        /// Pairs each division id with its name; AddressModel holds the same three ids without
        /// names.
        /// </summary>
        public int? IslandId { get; set; }
        public string Island { get; set; }
        public int? CountyId { get; set; }
        public string County { get; set; }
        public int? ParishId { get; set; }
        public string Parish { get; set; }
        public bool? Public { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? ApprovedDate { get; set; }
    }
}
