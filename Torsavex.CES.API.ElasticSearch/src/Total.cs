/*
 * The hit total of a raw search response. Relation tells whether Value is exact or a lower bound.
 */
using System.Text.Json.Serialization;

namespace Torsavex.CES.API.ElasticSearch;

public class Total
{
    [JsonPropertyName("value")]
    public long Value { get; set; }

    [JsonPropertyName("relation")]
    public string Relation { get; set; } = null!;
}
