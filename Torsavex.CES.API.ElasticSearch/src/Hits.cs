/*
 * The hits section of a raw search response: total, max score and the hit array. Items starts as
 * an empty array.
 */
using System.Text.Json.Serialization;
using Nest;

namespace Torsavex.CES.API.ElasticSearch;

public class Hits<TSource>
{
    public Hits()
    {
        Items = Array.Empty<Hit<TSource>>();
    }

    [JsonPropertyName("total")]
    public Total Total { get; set; } = null!;

    /// <summary>
    /// JsonIgnore overrides the name attribute, so MaxScore is never read from or written to JSON.
    /// </summary>
    [JsonPropertyName("max_score")]
    [JsonIgnore]
    public double MaxScore { get; set; }

    [JsonPropertyName("hits")]
    public Hit<TSource>[] Items { get; set; } = null!;
    public IHighlight[] Hightlight { get; set; } = null!;
}
