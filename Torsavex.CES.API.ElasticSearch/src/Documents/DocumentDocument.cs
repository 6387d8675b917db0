/*
 * Document-index record adding a type and its own active flag.
 */
namespace Torsavex.CES.API.ElasticSearch.Documents
{
    public class DocumentDocument : Document
    {
        public string? Type { get; set; }

        public bool DocumentActive { get; set; }
    }
}
