// Stand-in for an Elasticsearch 7.17 node, for machines where Elasticsearch itself cannot be had.
// It listens on http://127.0.0.1:9200 and answers the REST calls that NEST 7.17.5 makes for the
// CES API's ElasticSearch part: the product check (GET /, X-Elastic-Product header), sniffing
// (_nodes/http), index exists / create / delete, _cat/indices, indexing a document by id, _bulk,
// _search over indices, aliases and patterns (evaluated in Search.cs) and the alias calls
// (_aliases, _alias). Documents live in memory only; every answer is computed from them.
using System.Text;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
var app = builder.Build();
var store = new Store();

app.Run(async ctx =>
{
    string body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
    (int status, object answer) result;
    lock (store)
    {
        try
        {
            result = store.Handle(ctx.Request, body);
        }
        catch (Exception e)
        {
            result = e is System.Text.Json.JsonException or FormatException or InvalidOperationException
                ? Store.Error(400, "parsing_exception", e.Message)
                : Store.Error(500, "exception", e.ToString());
        }
    }
    Console.WriteLine($"{ctx.Request.Method} {ctx.Request.Path}{ctx.Request.QueryString} -> {result.status}");

    ctx.Response.StatusCode = result.status;
    ctx.Response.Headers["X-Elastic-Product"] = "Elasticsearch";
    string accept = ctx.Request.Headers.Accept.ToString();
    bool text = result.answer is string;
    ctx.Response.ContentType = text ? "text/plain; charset=UTF-8"
        : accept.StartsWith("application/vnd.elasticsearch+json") ? "application/vnd.elasticsearch+json;compatible-with=7"
        : "application/json; charset=UTF-8";
    if (ctx.Request.Method != "HEAD" && result.answer != null)
    {
        await ctx.Response.WriteAsync(text ? (string)result.answer : ((JsonNode)result.answer).ToJsonString(), Encoding.UTF8);
    }
});

app.Run("http://127.0.0.1:9200");

/// <summary>
/// The in-memory cluster: indices with their documents, and aliases (alias name to index names).
/// </summary>
class Store
{
    const string Version = "7.17.5";
    readonly SortedDictionary<string, Index> indices = new();
    readonly SortedDictionary<string, SortedSet<string>> aliases = new();

    public (int, object) Handle(HttpRequest request, string body)
    {
        string method = request.Method, path = request.Path.Value ?? "/";
        var query = request.Query;
        // _cat answers in JSON when asked by format=json or by an Accept header naming JSON.
        bool json = query["format"] == "json" || request.Headers.Accept.ToString().Contains("json");
        string[] s = path.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
        // Every unmatched route answers 405 here, whereas Elasticsearch answers 400 "no handler
        // found" for an unknown path and gives 405 only when a known path is used with the wrong
        // method.
        return (method, s) switch
        {
            ("GET" or "HEAD", []) => (200, Root()),
            ("GET", ["_nodes", ..]) => (200, Nodes(request.Host.ToString())),
            ("GET", ["_cat", "indices", ..]) => CatIndices(s.Length > 2 ? s[2] : "_all", json),
            ("POST" or "PUT", ["_aliases"]) => UpdateAliases(JsonNode.Parse(body)),
            ("GET" or "HEAD", ["_alias", ..]) => GetAliases("_all", s.Length > 1 ? s[1] : "*"),
            ("GET" or "HEAD", [var target, "_alias", ..]) => GetAliases(target, s.Length > 2 ? s[2] : "*"),
            ("POST" or "PUT", ["_bulk"]) => Bulk(null, body),
            ("POST" or "PUT", [var index, "_bulk"]) => Bulk(index, body),
            ("GET" or "POST", ["_search"]) => SearchIndices("_all", body),
            ("GET" or "POST", [var target, "_search"]) => SearchIndices(target, body),
            ("PUT" or "POST", [var index, "_doc", var id]) => IndexDocument(index, id, JsonNode.Parse(body), query["op_type"] == "create"),
            ("PUT" or "POST", [var index, "_create", var id]) => IndexDocument(index, id, JsonNode.Parse(body), true),
            ("POST", [var index, "_doc"]) => IndexDocument(index, Guid.NewGuid().ToString("N")[..20], JsonNode.Parse(body), true),
            ("HEAD", [var target]) => (Resolve(target, out string missing).Count > 0 && missing == null ? 200 : 404, null),
            ("PUT", [var index]) => CreateIndex(index),
            ("DELETE", [var target]) => DeleteIndex(target),
            _ => Error(405, "illegal_argument_exception", $"no handler for {method} {path}")
        };
    }

    public static (int, JsonObject) Error(int status, string type, string reason, string index = null)
    {
        var cause = new JsonObject { ["type"] = type, ["reason"] = reason };
        if (index != null)
        {
            cause["index"] = index;
        }
        var error = (JsonObject)cause.DeepClone();
        error["root_cause"] = new JsonArray(cause);
        return (status, new JsonObject { ["error"] = error, ["status"] = status });
    }

    static (int, JsonObject) IndexNotFound(string index) =>
        Error(404, "index_not_found_exception", $"no such index [{index}]", index);

    static JsonObject Root() => new()
    {
        ["name"] = "standin",
        ["cluster_name"] = "ces-standin",
        ["cluster_uuid"] = "ces-standin-cluster",
        ["version"] = new JsonObject
        {
            ["number"] = Version,
            ["build_flavor"] = "default",
            ["build_type"] = "tar",
            ["build_hash"] = "standin",
            ["build_date"] = "2022-06-23T00:00:00.000Z",
            ["build_snapshot"] = false,
            ["lucene_version"] = "8.11.1",
            ["minimum_wire_compatibility_version"] = "6.8.0",
            ["minimum_index_compatibility_version"] = "6.0.0-beta1"
        },
        ["tagline"] = "You Know, for Search"
    };

    /// <summary>
    /// The one node of this cluster, published at the address the client reached it on, so a
    /// sniffing pool keeps talking to it.
    /// </summary>
    static JsonObject Nodes(string host) => new()
    {
        ["_nodes"] = new JsonObject { ["total"] = 1, ["successful"] = 1, ["failed"] = 0 },
        ["cluster_name"] = "ces-standin",
        ["nodes"] = new JsonObject
        {
            ["standin-node"] = new JsonObject
            {
                ["name"] = "standin",
                ["transport_address"] = "127.0.0.1:9300",
                ["host"] = "127.0.0.1",
                ["ip"] = "127.0.0.1",
                ["version"] = Version,
                ["roles"] = new JsonArray("data", "ingest", "master"),
                ["settings"] = new JsonObject { ["cluster.name"] = "ces-standin", ["node.name"] = "standin" },
                ["http"] = new JsonObject { ["bound_address"] = new JsonArray(host), ["publish_address"] = host }
            }
        }
    };

    /// <summary>
    /// Turns "a,b*,alias" into index names; the first name that is neither an index nor an alias
    /// is given back in missing. Patterns that match nothing are no error.
    /// </summary>
    List<string> Resolve(string target, out string missing, bool indicesOnly = false)
    {
        var result = new SortedSet<string>();
        missing = null;
        foreach (string part in target.Split(','))
        {
            if (part is "_all" or "*")
            {
                result.UnionWith(indices.Keys);
            }
            else if (part.Contains('*'))
            {
                result.UnionWith(indices.Keys.Where(i => Search.Glob(part, i)));
                if (!indicesOnly)
                {
                    result.UnionWith(aliases.Where(a => Search.Glob(part, a.Key)).SelectMany(a => a.Value));
                }
            }
            else if (indices.ContainsKey(part))
            {
                result.Add(part);
            }
            else if (!indicesOnly && aliases.TryGetValue(part, out var members))
            {
                result.UnionWith(members);
            }
            else
            {
                missing ??= part;
            }
        }
        return result.ToList();
    }

    (int, object) CreateIndex(string index)
    {
        // The request body never reaches here, so any settings and mappings sent with the create
        // call are dropped, whereas Elasticsearch applies them.
        if (indices.ContainsKey(index) || aliases.ContainsKey(index))
        {
            return Error(400, "resource_already_exists_exception", $"index [{index}] already exists", index);
        }
        // Names beginning with - or + pass this check, although Elasticsearch rejects them.
        if (index != index.ToLowerInvariant() || index.StartsWith('_') || index.IndexOfAny(new[] { ',', '*', ' ', '"', '\\', '/', '?', '<', '>', '|', '#' }) >= 0)
        {
            return Error(400, "invalid_index_name_exception", $"Invalid index name [{index}]", index);
        }
        indices[index] = new Index();
        return (200, new JsonObject { ["acknowledged"] = true, ["shards_acknowledged"] = true, ["index"] = index });
    }

    (int, object) DeleteIndex(string target)
    {
        var names = Resolve(target, out string missing, indicesOnly: true);
        if (missing != null)
        {
            return IndexNotFound(missing);
        }
        foreach (string name in names)
        {
            indices.Remove(name);
            foreach (var alias in aliases.ToList())
            {
                if (alias.Value.Remove(name) && alias.Value.Count == 0)
                {
                    aliases.Remove(alias.Key);
                }
            }
        }
        return (200, new JsonObject { ["acknowledged"] = true });
    }

    (int, object) CatIndices(string target, bool json)
    {
        var names = Resolve(target, out string missing);
        if (missing != null)
        {
            return IndexNotFound(missing);
        }
        // Health, shard counts and deleted-document counts are fixed values, and the store.size
        // columns are missing, whereas Elasticsearch reports real figures in each of these
        // columns.
        var records = names.Select(n => new JsonObject
        {
            ["health"] = "green",
            ["status"] = "open",
            ["index"] = n,
            ["uuid"] = indices[n].Uuid,
            ["pri"] = "1",
            ["rep"] = "0",
            ["docs.count"] = indices[n].Documents.Count.ToString(),
            ["docs.deleted"] = "0"
        }).ToList();
        if (json)
        {
            return (200, new JsonArray(records.ToArray<JsonNode>()));
        }
        return (200, string.Concat(records.Select(r => string.Join(' ', r.Select(p => p.Value.ToString())) + "\n")));
    }

    /// <summary>
    /// Indexing into an absent index creates it; an alias takes the write only when it has one index.
    /// </summary>
    (int, JsonObject) Write(string index, string id, JsonObject source, bool create)
    {
        if (aliases.TryGetValue(index, out var members))
        {
            if (members.Count != 1)
            {
                return Error(400, "illegal_argument_exception", $"no write index is defined for alias [{index}]");
            }
            index = members.First();
        }
        if (!indices.ContainsKey(index))
        {
            var (status, error) = CreateIndex(index);
            if (status != 200)
            {
                return (status, (JsonObject)error);
            }
        }
        Index target = indices[index];
        bool exists = target.Documents.TryGetValue(id, out var old);
        if (exists && create)
        {
            return Error(409, "version_conflict_engine_exception", $"[{id}]: version conflict, document already exists", index);
        }
        // After a bulk delete, indexing the same id again gives version 1 here, whereas
        // Elasticsearch continues from the deleted document's version within its gc_deletes
        // window.
        long version = exists ? old.Version + 1 : 1;
        // Stored documents are visible to _search at once, whereas Elasticsearch shows them only
        // after a refresh.
        target.Documents[id] = (source, version);
        return (exists ? 200 : 201, new JsonObject
        {
            ["_index"] = index,
            ["_type"] = "_doc",
            ["_id"] = id,
            ["_version"] = version,
            ["result"] = exists ? "updated" : "created",
            ["_shards"] = new JsonObject { ["total"] = 1, ["successful"] = 1, ["failed"] = 0 },
            ["_seq_no"] = target.SequenceNumber++,
            ["_primary_term"] = 1
        });
    }

    (int, object) IndexDocument(string index, string id, JsonNode source, bool create) =>
        Write(index, id, source.AsObject(), create);

    /// <summary>
    /// NDJSON: an action line ("index", "create" or "delete") followed, except for delete, by the
    /// document.
    /// </summary>
    (int, object) Bulk(string defaultIndex, string body)
    {
        var lines = body.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        var items = new JsonArray();
        bool errors = false;
        for (int i = 0; i < lines.Length; i++)
        {
            var action = JsonNode.Parse(lines[i]).AsObject().First();
            var meta = action.Value.AsObject();
            string index = (string)meta["_index"] ?? defaultIndex;
            string id = (string)meta["_id"] ?? Guid.NewGuid().ToString("N")[..20];
            (int status, JsonObject result) outcome;
            if (action.Key == "delete")
            {
                bool found = indices.TryGetValue(index, out var target) && target.Documents.Remove(id);
                outcome = (found ? 200 : 404, new JsonObject { ["_index"] = index, ["_type"] = "_doc", ["_id"] = id, ["result"] = found ? "deleted" : "not_found" });
            }
            else if (action.Key is "index" or "create")
            {
                outcome = Write(index, id, JsonNode.Parse(lines[++i]).AsObject(), action.Key == "create");
            }
            else
            {
                // Update actions, which Elasticsearch accepts in _bulk, are rejected here; the
                // document line that follows is skipped.
                ++i;
                outcome = Error(400, "illegal_argument_exception", $"bulk action [{action.Key}] is not supported here");
            }
            outcome.result["status"] = outcome.status;
            errors |= outcome.status >= 300 && action.Key != "delete";
            items.Add(new JsonObject { [action.Key] = outcome.result });
        }
        return (200, new JsonObject { ["took"] = 1, ["errors"] = errors, ["items"] = items });
    }

    (int, object) SearchIndices(string target, string body)
    {
        var names = Resolve(target, out string missing);
        if (missing != null)
        {
            return IndexNotFound(missing);
        }
        var request = string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body).AsObject();
        if (request["aggs"] != null || request["aggregations"] != null)
        {
            return Error(400, "illegal_argument_exception", "aggregations are not supported by this stand-in");
        }
        var documents = names.SelectMany(n => indices[n].Documents.Select(d => new Doc(n, d.Key, d.Value.Source)));
        return (200, Search.Run(request, documents, names.Count));
    }

    (int, object) UpdateAliases(JsonNode body)
    {
        // Actions apply one by one, so an error partway returns with the earlier actions already
        // applied, whereas Elasticsearch applies the whole list atomically; filter, routing and
        // is_write_index are ignored.
        foreach (var action in body["actions"].AsArray().Select(a => a.AsObject().First()))
        {
            var names = Search.Strings(action.Value["index"] ?? action.Value["indices"]);
            var targets = Resolve(string.Join(',', names), out string missing, indicesOnly: true);
            if (missing != null)
            {
                return IndexNotFound(missing);
            }
            foreach (string alias in Search.Strings(action.Value["alias"] ?? action.Value["aliases"]))
            {
                if (action.Key == "add")
                {
                    if (indices.ContainsKey(alias))
                    {
                        return Error(400, "invalid_alias_name_exception", $"an index exists with the same name as the alias [{alias}]");
                    }
                    if (!aliases.TryGetValue(alias, out var members))
                    {
                        aliases[alias] = members = new SortedSet<string>();
                    }
                    members.UnionWith(targets);
                }
                else if (action.Key == "remove" && aliases.TryGetValue(alias, out var members))
                {
                    members.ExceptWith(targets);
                    if (members.Count == 0)
                    {
                        aliases.Remove(alias);
                    }
                }
            }
        }
        return (200, new JsonObject { ["acknowledged"] = true });
    }

    /// <summary>
    /// GET _alias/name answers { index: { aliases: { name: {} } } }; 404 when no alias matches.
    /// </summary>
    (int, object) GetAliases(string target, string name)
    {
        var names = Resolve(target, out string missing);
        if (missing != null)
        {
            return IndexNotFound(missing);
        }
        var result = new JsonObject();
        foreach (var alias in aliases.Where(a => name.Split(',').Any(n => n is "_all" || Search.Glob(n, a.Key))))
        {
            foreach (string index in alias.Value.Intersect(names))
            {
                var entry = (result[index] ??= new JsonObject { ["aliases"] = new JsonObject() });
                entry["aliases"][alias.Key] = new JsonObject();
            }
        }
        if (result.Count == 0 && name is not ("*" or "_all"))
        {
            return (404, new JsonObject { ["error"] = $"alias [{name}] missing", ["status"] = 404 });
        }
        return (200, result);
    }
}

class Index
{
    public readonly string Uuid = Guid.NewGuid().ToString("N")[..22];
    public readonly Dictionary<string, (JsonObject Source, long Version)> Documents = new();
    public long SequenceNumber;
}

record Doc(string Index, string Id, JsonObject Source);
