using Torsavex.CES.API.Core.Domain.Attributes;

namespace Torsavex.CES.API.Core.Domain.Models.Locations
{
    /// <summary>
    /// One location version with its texts in every language.
    /// </summary>
    public class LocationGetResultModel
    {
        public int LocationId { get; set; }
        public int LocationVersion { get; set; }
        /// <summary>
        /// Nullable, so a location may have no approved version.
        /// </summary>
        public int? LocationApprovedVersion { get; set; }
        public string Code { get; set; }
        public int? LocationTypeId { get; set; }
        public IdVersion Organization { get; set; }
        public int? RecordStateTypeId { get; set; }
        public bool? LocationActive { get; set; }
        public int? DivisionId { get; set; }
        public string ZipCode { get; set; }
        public int? IslandId { get; set; }
        public int? CountyId { get; set; }
        public int? ParishId { get; set; }
        public string Locality { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Latitude and Longitude are kept as strings, not numbers.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Generic1 { get; set; }
        public string Generic2 { get; set; }
        public string Generic3 { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public IEnumerable<LocationTextsModel> Texts { get; set; }
        /// <summary>
        /// RefusalText and RefusalType may be null when there is no refusal.
        /// </summary>
        public string RefusalText { get; set; }
        public bool? HaveAlreadyDraft { get; set; }
        /// <summary>
        /// CreatedDate is always set; the updated and approved fields are nullable.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public string ApprovedBy { get; set; }
        public int? RefusalType { get; set; }
        /// <summary>
        /// Excluded from comparisons between versions through CompareIgnore.
        /// </summary>
        [CompareIgnore]
        public IList<string> ChangeLog { get; set; }
    }
}
