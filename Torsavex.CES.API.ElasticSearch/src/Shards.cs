/*
 * Shard counts from the "_shards" section of a raw search response: how many shards were queried,
 * succeeded, were skipped or failed.
 */
using System.Text.Json.Serialization;

namespace Torsavex.CES.API.ElasticSearch;

public class Shards
{
    [JsonPropertyName("total")]
    public long Total { get; set; }

    [JsonPropertyName("successful")]
    public long Successful { get; set; }

    [JsonPropertyName("skipped")]
    public long Skipped { get; set; }

    [JsonPropertyName("failed")]
    public long Failed { get; set; }
}
