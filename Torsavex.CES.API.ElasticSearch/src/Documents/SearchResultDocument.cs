/*
 * Projection returned by searches over the alias, merging organization, service and point-of-care
 * fields. Active hides the base flag, and the three nullable per-kind active flags start as false
 * rather than null.
 */
namespace Torsavex.CES.API.ElasticSearch.Documents
{
    public class SearchResultDocument : Document
    {
        public dynamic? Pt { get; set; }

        public dynamic? En { get; set; }

        public string? Nipc { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public dynamic? Address { get; set; }

        public string? Type { get; set; }

        public string? Category { get; set; }

        public string? EconomicActivity { get; set; }

        public bool Active { get; set; }

        public bool? DocumentActive { get; set; } = false;

        public bool? PointOfCareActive { get; set; } = false;

        public bool? ServiceActive { get; set; } = false;

    }
}
