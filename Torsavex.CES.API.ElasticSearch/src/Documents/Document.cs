/*
 * Base shape for every indexed record: the hit metadata required by IDocument (id, version, index
 * name, highlight) plus fields shared across indices, such as code, start and end dates, Pt and En
 * content, parent organization and an Active flag that defaults to false.
 */
using Torsavex.CES.API.ElasticSearch.Interfaces;

namespace Torsavex.CES.API.ElasticSearch.Documents
{
    public abstract class Document : IDocument
    {
        public string? Id { get; set; } = default!;

        public long? Version { get; set; } = default!;

        public string? Index { get; set; } = default!;

        public dynamic? Highlight { get; set; } = default!;

        public string? Code { get; set; } = default!;

        public DateTime? EndDate { get; set; } = default!;

        public DateTime? StartDate { get; set; } = default!;

        public string? Generic1 { get; set; } = default!;

        public string? Generic2 { get; set; } = default!;

        public string? Generic3 { get; set; } = default!;

        public dynamic? Pt { get; set; } = default!;

        public dynamic? En { get; set; } = default!;

        public string? OrganizationParent { get; set; } = default!;

        public bool Active { get; set; }
    }
}
