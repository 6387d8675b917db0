using System.ComponentModel.DataAnnotations;
using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Models.Locations
{
    /// <summary>
    /// Changes to one location version.
    /// </summary>
    public class LocationUpdateModel : UserRequester
    {
        /// <summary>
        /// Both are required, since an update applies to one version.
        /// </summary>
        [Required]
        public int? LocationId { get; set; }
        [Required]
        public int? LocationVersion { get; set; }
        public IdVersion Organization { get; set; }
        public int? LocationTypeId { get; set; }
        public int? DivisionId { get; set; }
        /// <summary>
        /// A plain bool, so omitting it sets LocationActive to false.
        /// </summary>
        public bool LocationActive { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string ZipCode { get; set; }
        public int? IslandId { get; set; }
        public int? CountyId { get; set; }
        public int? ParishId { get; set; }
        public string Locality { get; set; }
        public string Address { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Generic1 { get; set; }
        public string Generic2 { get; set; }
        public string Generic3 { get; set; }
        /// <summary>
        /// Optional on update; LanguageArray takes false here and true on creation.
        /// </summary>
        [LanguageArray(false)]
        public IEnumerable<LocationTextsModel> Texts { get; set; }
    }
}
