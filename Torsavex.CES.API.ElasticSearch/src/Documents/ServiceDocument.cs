/*
 * Service record describing cost, recipients, processing time, legislation, its own active flag
 * and internal, support and virtual options, plus type, category and URL; none of its members hide
 * base fields.
 */
namespace Torsavex.CES.API.ElasticSearch.Documents
{
    public class ServiceDocument : Document
    {
        public string? Cost { get; set; }

        public dynamic[]? Recipients { get; set; }

        public dynamic? ProcessingTime { get; set; }

        public dynamic[]? Legislations { get; set; }

        public bool ServiceActive { get; set; }

        public bool? Internal { get; set; }

        public bool? Support { get; set; }

        public string? EconomicActivity { get; set; }

        public bool? Virtual { get; set; }

        public string? Type { get; set; }

        public string? Category { get; set; }

        public string? Url { get; set; }
    }
}
