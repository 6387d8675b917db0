/*
 * Point-of-care record with address, contacts, services and its own active flag; Code, the dates,
 * Pt and En hide the base members of the same names.
 */
namespace Torsavex.CES.API.ElasticSearch.Documents
{
    public class PointOfCareDocument : Document
    {
        public string? Code { get; set; }

        public DateTime? EndDate { get; set; }

        public DateTime? StartDate { get; set; }

        public dynamic? Pt { get; set; }

        public dynamic? En { get; set; }

        public dynamic? Address { get; set; }

        public dynamic[]? Contacts { get; set; }

        public dynamic[]? Services { get; set; }

        public bool PointOfCareActive { get; set; }
    }
}
