/*
 * Location record; redeclaring Code, the dates, Pt and En hides the base members, so values set
 * through a Document reference stay separate from these.
 */
namespace Torsavex.CES.API.ElasticSearch.Documents
{
    public class LocationDocument : Document
    {
        public string? Code { get; set; }

        public DateTime? EndDate { get; set; }

        public DateTime? StartDate { get; set; }

        public dynamic Pt { get; set; }

        public dynamic En { get; set; }

        public dynamic? Address { get; set; }

        public string? Type { get; set; }
    }
}
