/*
 * One entry of a raw search response's hits array, mapping the underscore-prefixed metadata fields
 * and the document body, typed as TSource.
 */
using System.Text.Json.Serialization;

namespace Torsavex.CES.API.ElasticSearch;

public class Hit<TSource>
{
    [JsonPropertyName("_index")]
    public string Index { get; set; } = null!;

    [JsonPropertyName("_type")]
    public string Type { get; set; } = null!;

    [JsonPropertyName("_id")]
    public string Id { get; set; } = null!;

    [JsonPropertyName("_score")]
    public double? Score { get; set; } = null!;

    [JsonPropertyName("_source")]
    public TSource Source { get; set; } = default!;
}
