/*
 * Holds an address: street, locality and zip code as text, island, county and parish as nullable
 * ids, and coordinates kept as strings.
 */
namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// Address of an organization or point of care.
    /// </summary>
    public class AddressModel
    {
        public int? AddressId { get; set; }
        /// <summary>
        /// Id-and-version key of a versioned record.
        /// </summary>
        public IdVersion Location { get; set; }
        public string ZipCode { get; set; }
        public int? IslandId { get; set; }
        public int? CountyId { get; set; }
        public int? ParishId { get; set; }
        public string Locality { get; set; }
        public string Address { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
    }
}
