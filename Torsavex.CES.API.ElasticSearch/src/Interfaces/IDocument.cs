/*
 * Hit metadata every indexed record carries: id, version, highlight and index name.
 */
namespace Torsavex.CES.API.ElasticSearch.Interfaces
{
    public interface IDocument
    {
        string? Id { get; set; }

        long? Version { get; set; }

        dynamic? Highlight { get; set; }

        string? Index { get; set; }
    }
}
