/*
 * Base class for typed access to one index. The constructor builds a single NEST client that
 * points at up to three hosts through a sniffing pool, uses basic authentication, and has the
 * given index as its default. Every write path first calls CreateIndiceIfNotExists, so a new index
 * gets the folding analyzer and the raised limits before any document lands in it. Cache indexes
 * are rebuilt by deleting the named index and then bulk indexing into it. Searches go through
 * ExecuteQueryAsync, which turns invalid responses and other failures into ElasticSearchException.
 */
using System.Diagnostics;
using System.Net;
using Torsavex.CES.API.Core.Logger;
using Torsavex.CES.API.ElasticSearch.Exceptions;
using Elasticsearch.Net;
using Nest;

namespace Torsavex.CES.API.ElasticSearch;

public abstract class ElasticSearchClient<TDocument> where TDocument : class
{
    protected string indexName;
    protected ElasticClient client;
    private readonly ElasticSearchSettings settings;
    protected ElasticSearchClient(ElasticSearchSettings settings, string indexName)
    {
        this.indexName = indexName;
        // Settings must be assigned before InstanceClient runs, since GetConnectionSettings reads
        // them.
        this.settings = settings;

        InstanceClient();

        // This sets TLS 1.2 for the whole process through ServicePointManager, not only for this
        // client.
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
    }

    private ConnectionSettings GetConnectionSettings(string defaultIndex)
    {
        List<Uri> nodes = new List<Uri>();

        // Null or empty hosts are skipped, so one to three nodes can be configured.
        if (!string.IsNullOrEmpty(settings.Host1))
        {
            nodes.Add(new Uri(settings.Host1));
        }

        if (!string.IsNullOrEmpty(settings.Host2))
        {
            nodes.Add(new Uri(settings.Host2));
        }

        if (!string.IsNullOrEmpty(settings.Host3))
        {
            nodes.Add(new Uri(settings.Host3));
        }


        // DisableDirectStreaming keeps request and response bytes, which lets the DebugInformation
        // logged in AddAsync include the bodies.
        ConnectionSettings elasticsearchSettings = new ConnectionSettings(new SniffingConnectionPool(nodes))
            .DefaultIndex(defaultIndex).DisableDirectStreaming().EnableApiVersioningHeader();

        elasticsearchSettings.BasicAuthentication(settings.Username, settings.Password);

        return elasticsearchSettings;
    }

    private void InstanceClient()
    {
        ConnectionSettings elasticsearchSettings = GetConnectionSettings(indexName);

        client = new ElasticClient(elasticsearchSettings);
    }

    protected void CreateIndiceIfNotExists(string indexName)
    {
        // This makes one Exists round trip on every write, before the document is sent.
        ExistsResponse existsResult = client.Indices.Exists(indexName);

        if (!existsResult.Exists)
        {
            // The folding-analyzer lowercases and ASCII-folds tokens, so accented and unaccented
            // forms match. AutoMap(10) maps TDocument's properties down to a depth of 10.
            CreateIndexResponse response = client.Indices.Create(indexName,
                c => c.Settings(s =>
                        s.Setting("index.mapping.total_fields.limit", 1_000_000).Setting(
                                "index.max_result_window", 100_000_000)
                            .Setting("index.highlight.max_analyzed_offset", 100_000_000)
                            .NumberOfReplicas(1)
                            .NumberOfShards(2)
                            .Analysis(analysis => analysis
                                .Analyzers(analyzers => analyzers
                                    .Custom("folding-analyzer", a => a
                                        .Tokenizer("standard")
                                        .Filters("lowercase", "asciifolding")
                                    )
                                )
                            )
                    )
                    .Map(m => m.AutoMap(10)));

            // A failed create is only logged, and the caller still goes on to index into the name.
            if (!response.IsValid)
            {
                LogEventViewer.OnError(response.OriginalException);
                return;
            }

            LogEventViewer.OnInfo($"Indice {indexName} created.");
        }
    }

    /// <summary>
    /// Every failure, including the one thrown below, is logged and then rethrown to the caller.
    /// </summary>
    public async Task CreateOrUpdateAsync(string id, TDocument document)
    {
        try
        {
            CreateIndiceIfNotExists(indexName);

            IndexResponse response = await client.IndexAsync(document,
                i => i.Index(indexName).Id(id));

            // The call fails when the response is invalid or when a server error carries any
            // status other than 201.
            if (!response.IsValid || response.ServerError is { Status: not 201 })
            {
                throw new ElasticSearchException(response.ApiCall.Uri.ToString(),
                    $"Error when trying to create or change an item in the {indexName} Elastic Search index.");
            }
        }
        catch (Exception e)
        {
            LogEventViewer.OnError(e);
            throw;
        }
    }

    /// <summary>
    /// Deleting first means the existing index of that name is removed before the new cache is added.
    /// </summary>
    protected async Task CreateCacheIndex(string indexName, IEnumerable<TDocument> documents)
    {
        // Deleting must finish before AddAsync, because AddAsync recreates the index only when it
        // is absent.
        await DeleteIfExistsAsync(indexName);

        await AddAsync(documents, indexName);
    }

    protected Task DeleteIfExistsAsync(string indexName)
    {
        return DeleteIfExistsAsync(indexName, client!);
    }


    /// <summary>
    /// The index name must have at least three parts separated by underscores, with the user id
    /// third, or this throws. Only the index with exactly this name is deleted.
    /// </summary>
    protected async Task DeleteIfExistsAsync(string indexName, ElasticClient client)
    {
        Stopwatch stopWatch = new Stopwatch();
        stopWatch.Start();

        string[] splitIndex = indexName.Split("_");

        // For example, "cache_x_42" gives "42".
        string userId = splitIndex[2];

        // All indices are listed, and the match by name is done locally.
        CatResponse<CatIndicesRecord> result = await client.Cat.IndicesAsync(c => c.AllIndices());

        string[] indexesNames = result.Records.Select(a => a.Index).ToArray();


        foreach (string index in indexesNames)
        {
            // Names are compared lowercased, since index names in the cluster are lowercase.
            if (index.ToLowerInvariant() == indexName.ToLowerInvariant())
            {
                await client.Indices.DeleteAsync(index);
            }
        }

        stopWatch.Stop();
        LogEventViewer.OnInfo($"Index deleted in {stopWatch.ElapsedMilliseconds}ms");
    }

    private async Task AddAsync(IEnumerable<TDocument> documents, string? indexName = null)
    {
        // A null name falls back to the index given to the constructor.
        indexName ??= this.indexName;

        CreateIndiceIfNotExists(indexName);

        // One bulk request; each document keeps its Id as the document id.
        BulkResponse response = await client.IndexManyAsync(documents, indexName);

        if (!response.IsValid)
        {
            // Bulk failures are logged and not thrown, so callers of CreateCacheIndex see success.
            LogEventViewer.OnError(response.DebugInformation);
        }
    }


    protected async Task<ISearchResponse<TDocument>> ExecuteQueryAsync(ISearchRequest query)
    {
        try
        {
            using TimedOperation timedOperation = new("ElasticSearchClient.ExecuteQueryAsync");
            // TimedOperation is disposed when the try block exits, so the timing covers the search
            // call.
            var response = await client!.SearchAsync<TDocument>(query);

            if (!response.IsValid)
            {
                // Segments[1] is the first path segment of the request URI. For example,
                // "/orgs/_search" gives "orgs/", and after its slash is removed, "orgs".
                throw new ElasticSearchException("Erro ao tentar pesquisar no índice " + response.ApiCall.Uri.Segments[1].Replace("/", "") + " Elastic Search.");
            }

            return response;
        }
        catch (ElasticSearchException e)
        {
            throw e;
        }
        catch (Exception e)
        {
            // Any other failure is wrapped, with the original exception kept as the inner one.
            throw new ElasticSearchException(string.Empty, e);
        }
    }
}
