/*
 * Two shapes for search results. ElasticSearchResponse mirrors the raw search JSON through
 * System.Text.Json names. ElasticSearchResult wraps a NEST search response into typed documents,
 * pairing each document with the hit at the same position to copy that hit's index name.
 */
using System.Text.Json.Serialization;
using Nest;

namespace Torsavex.CES.API.ElasticSearch;

public class ElasticSearchResponse<TSource> 
{
    public ElasticSearchResponse()
    {
        Hits = new Hits<TSource>();
    }

    [JsonPropertyName("took")]
    public long Took { get; set; }

    [JsonPropertyName("timed_out")]
    public bool TimedOut { get; set; }

    [JsonPropertyName("_shards")]
    public Shards Shards { get; set; } = null!;

    [JsonPropertyName("hits")]
    public Hits<TSource> Hits { get; set; }
}

public class ElasticSearchResult<TDocument> where TDocument : Interfaces.IDocument
{
    public ElasticSearchResult(ISearchResponse<object> searchResponse)
    {
        var list = searchResponse.Documents as IEnumerable<TDocument>;
        List<TDocument> result = new List<TDocument>();
        int count = 0;

        var array = searchResponse.Hits.ToArray();

        // Documents and Hits are walked in step by position, so this relies on both having the
        // same order and count.
        foreach(var item in list!)
        {
            IHit<object> hit = array[count];
            // Each item's Highlight is replaced with a fresh empty object, whatever it held
            // before.
            item.Highlight = new object();
            item.Index = hit.Index;

            result.Add(item);

            count++;
        }

        Items = result;
        // Hits is the number of hits returned in this response, while Total is the cluster's count
        // of all matches.
        Hits = searchResponse.Hits.Count;
        Total = searchResponse.Total;
    }

    public ElasticSearchResult()
    {
        Items = new List<TDocument>();
        Hits = 0;
    }

    public ElasticSearchResult(IEnumerable<TDocument> items)
    {
        Items = items;
    }

    public IEnumerable<TDocument> Items { get; set; }
    public long Hits { get; set; }
    public long Total { get; set; }
    public object Filters { get; set; }
}
