namespace Torsavex.CES.API.Core.Domain.Models.Integrations
{
    /// <summary>
    /// A published point of care, with names in the requested language.
    /// </summary>
    public class SearchPointOfCareResultModel
    {
        /// <summary>
        /// PointOfCareId and PointOfCareVersion together identify one version.
        /// </summary>
        public int PointOfCareId { get; set; }
        public int PointOfCareVersion { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Abbreviation { get; set; }
        /// <summary>
        /// These fields point to a specific organization version and may be null.
        /// </summary>
        public int? OrganizationId { get; set; }
        public int? OrganizationVersion { get; set; }
        public string Organization { get; set; }
        public bool? Public { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? ApprovedDate { get; set; }
    }
}
