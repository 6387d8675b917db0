// Part of the Elasticsearch stand-in (see Program.cs): evaluates a _search request body against
// the stored documents. It covers the query DSL that the CES API's NEST code builds (bool with
// must / should / filter / must_not, match, match_phrase, term, terms, range, exists, match_all and
// query_string with fields, wildcards, fuzziness, phrases, ranges and AND / OR / NOT), from / size
// paging, sort and _source filtering. Strings are analysed like the standard analyzer (words,
// lowercased); date-like strings are dates; "x.keyword" is the exact string of x.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

/// <summary>
/// Run scores every stored document with Eval, drops those that give null, orders the rest by score
/// or by the sort keys and builds one page of hits shaped like a search response. Eval dispatches
/// on the single key of a query object. Bool and dis_max recurse, and query_string text is first
/// lexed and parsed into the same JSON DSL. Leaf queries are tried against every value that Values
/// finds by flattening _source into dotted paths, and the best result is kept. Scores are counts of
/// matched clauses and words, not Elasticsearch's BM25 relevance.
/// </summary>
static class Search
{
    static readonly string[] Primitives = { "term", "terms", "match", "match_phrase", "wildcard", "fuzzy", "range" };
    static readonly Regex DateLike = new(@"^\d{4}[-/]\d{2}[-/]\d{2}([T ][\d:.]+)?(Z|[+-]\d{2}:?\d{2})?$");

    public static JsonObject Run(JsonObject request, IEnumerable<Doc> documents, int shards)
    {
        JsonNode query = request["query"];
        var hits = documents.Select(d => (Doc: d, Score: query == null ? 1.0 : Eval(query, d)))
                            .Where(h => h.Score != null)
                            .Select(h => (h.Doc, Score: h.Score.Value)).ToList();
        var sort = SortKeys(request["sort"]);
        bool scored = sort.Count == 0 || sort.Any(k => k.Field == "_score");
        var ordered = sort.Count == 0
            ? hits.OrderByDescending(h => h.Score)
            : hits.Order(Comparer<(Doc Doc, double Score)>.Create((a, b) =>
                sort.Select(k => SortCompare(SortValue(a, k.Field), SortValue(b, k.Field), k.Descending)).FirstOrDefault(c => c != 0)));

        JsonNode source = request["_source"];
        bool withSource = source?.GetValueKind() != JsonValueKind.False;
        string[] includes = source is JsonObject so ? Strings(so["includes"] ?? so["include"]) : source?.GetValueKind() == JsonValueKind.True ? [] : Strings(source);
        string[] excludes = source is JsonObject se ? Strings(se["excludes"] ?? se["exclude"]) : [];

        var page = new JsonArray();
        // Any from and size are paged here, whereas Elasticsearch rejects a request whose from
        // plus size exceeds index.max_result_window (10000 by default).
        foreach (var (doc, score) in ordered.Skip((int?)request["from"] ?? 0).Take((int?)request["size"] ?? 10))
        {
            var hit = new JsonObject
            {
                ["_index"] = doc.Index,
                ["_type"] = "_doc",
                ["_id"] = doc.Id,
                ["_score"] = scored ? score : null
            };
            if (withSource)
            {
                hit["_source"] = Filter(doc.Source, "", includes, excludes);
            }
            if (sort.Count > 0)
            {
                // A sort value is the field's raw JSON value, whereas Elasticsearch returns date
                // sort values as epoch milliseconds.
                hit["sort"] = new JsonArray(sort.Select(k => k.Field == "_score" ? JsonValue.Create(score)
                    : Values(doc, k.Field).FirstOrDefault()?.Json.DeepClone()).ToArray());
            }
            page.Add(hit);
        }
        // The value of took is always 1, and the total is always exact with relation eq.
        // Elasticsearch by default counts exactly only up to 10000 hits and reports gte beyond
        // that.
        return new JsonObject
        {
            ["took"] = 1,
            ["timed_out"] = false,
            ["_shards"] = new JsonObject { ["total"] = shards, ["successful"] = shards, ["skipped"] = 0, ["failed"] = 0 },
            ["hits"] = new JsonObject
            {
                ["total"] = new JsonObject { ["value"] = hits.Count, ["relation"] = "eq" },
                ["max_score"] = scored && hits.Count > 0 ? hits.Max(h => h.Score) : null,
                ["hits"] = page
            }
        };
    }

    /// <summary>
    /// Null when the document does not match, else its score (the number of matched clauses and
    /// words, so more matches rank first).
    /// </summary>
    public static double? Eval(JsonNode query, Doc doc)
    {
        var (type, body) = query.AsObject().First();
        switch (type)
        {
            case "match_all": return 1;
            case "match_none": return null;
            case "bool": return Bool(body.AsObject(), doc);
            // The tie_breaker is ignored, so the score is the best subquery alone. That equals
            // Elasticsearch only for its default tie_breaker of 0.
            case "dis_max": return body["queries"].AsArray().Max(q => Eval(q, doc));
            case "query_string": return Eval(QueryString(body.AsObject()), doc);
            case "exists": return Values(doc, (string)body["field"]).Any() ? 1 : null;
        }
        if (!Primitives.Contains(type))
        {
            // Other query types that Elasticsearch supports, such as prefix or nested, throw here
            // rather than run.
            throw new FormatException($"query [{type}] is not supported by this stand-in");
        }
        var (field, argument) = body.AsObject().First(p => p.Key is not ("boost" or "_name"));
        var options = argument as JsonObject;
        // Only query, value, operator, fuzziness and the range bounds are read. Options such as
        // boost, a match query's fuzziness or minimum_should_match, or a range's format and
        // time_zone have no effect here, unlike in Elasticsearch.
        string text = (options?["query"] ?? options?["value"] ?? argument)?.ToString();
        return Values(doc, field).Max(v => type switch
        {
            "term" => Same(v, text) ? 1 : null,
            "terms" => argument.AsArray().Any(t => Same(v, t?.ToString())) ? 1 : (double?)null,
            "match" => Match(v, text, string.Equals((string)options?["operator"], "and", StringComparison.OrdinalIgnoreCase)),
            "match_phrase" => Phrase(v, text),
            "wildcard" => v.IsText || v.Keyword ? (v.Words.Any(w => Glob(text, w)) ? 1 : null) : null,
            "fuzzy" => v.IsText ? Fuzzy(v, text, options?["fuzziness"]?.ToString()) : null,
            _ => Range(v, options)
        });
    }

    static double? Bool(JsonObject b, Doc doc)
    {
        double score = 0;
        foreach (var q in Clauses(b["must"]))
        {
            double? s = Eval(q, doc);
            if (s == null)
            {
                return null;
            }
            score += s.Value;
        }
        if (Clauses(b["filter"]).Any(q => Eval(q, doc) == null) || Clauses(b["must_not"]).Any(q => Eval(q, doc) != null))
        {
            return null;
        }
        var should = Clauses(b["should"]).Select(q => Eval(q, doc)).Where(s => s != null).ToList();
        bool onlyShould = !Clauses(b["must"]).Any() && !Clauses(b["filter"]).Any() && Clauses(b["should"]).Any();
        // Only a whole number is read. A percentage such as 75%, which Elasticsearch accepts,
        // fails to parse and falls back to the default, and a negative number lets every document
        // through instead of counting back from the total.
        int minimum = int.TryParse(b["minimum_should_match"]?.ToString(), out int m) ? m : onlyShould ? 1 : 0;
        if (should.Count < minimum)
        {
            return null;
        }
        bool empty = !new[] { "must", "filter", "should", "must_not" }.Any(k => Clauses(b[k]).Any());
        return empty ? 1 : score + should.Sum(s => s.Value);
    }

    /// <summary>
    /// One value of a field. Strings are text (analysed into words) unless they look like dates;
    /// through ".keyword", "_index" or "_id" a value is matched whole.
    /// </summary>
    record Value(JsonValue Json, bool Keyword)
    {
        public string Raw => Json.ToString();
        public bool IsString => Json.GetValueKind() == JsonValueKind.String;
        public bool IsText => IsString && !Keyword && !DateLike.IsMatch(Raw);
        public List<string> Words => IsText ? Analyze(Raw) : new List<string> { Raw };
    }

    static List<string> Analyze(string text) =>
        Regex.Matches(text.ToLowerInvariant(), @"[\p{L}\p{M}\p{N}_]+").Select(m => m.Value).ToList();

    static IEnumerable<Value> Values(Doc doc, string field)
    {
        if (field is "_index" or "_id")
        {
            return new[] { new Value(JsonValue.Create(field == "_index" ? doc.Index : doc.Id), true) };
        }
        bool keyword = field.EndsWith(".keyword");
        string path = keyword ? field[..^".keyword".Length] : field;
        return Leaves(doc.Source, "")
            .Where(l => path.Contains('*') ? Glob(path, l.Path) : l.Path == path)
            .Where(l => !keyword || (l.Value.GetValueKind() == JsonValueKind.String && l.Value.ToString().Length <= 256))
            .Select(l => new Value(l.Value, keyword));
    }

    static IEnumerable<(string Path, JsonValue Value)> Leaves(JsonNode node, string path) => node switch
    {
        JsonObject o => o.SelectMany(p => Leaves(p.Value, path.Length == 0 ? p.Key : path + "." + p.Key)),
        JsonArray a => a.SelectMany(e => Leaves(e, path)),
        JsonValue v => new[] { (path, v) },
        _ => Array.Empty<(string, JsonValue)>()
    };

    /// <summary>
    /// A term against text matches one of its words exactly; anything else matches the value.
    /// </summary>
    static bool Same(Value v, string wanted) =>
        v.IsText ? v.Words.Contains(wanted) : Compare(v.Raw, wanted, false) == 0;

    static double? Match(Value v, string query, bool and)
    {
        if (!v.IsText)
        {
            return Compare(v.Raw, query, false) == 0 ? 1 : null;
        }
        var wanted = Analyze(query);
        int found = wanted.Count(v.Words.Contains);
        return wanted.Count > 0 && (and ? found == wanted.Count : found > 0) ? found : null;
    }

    static double? Phrase(Value v, string query)
    {
        if (!v.IsText)
        {
            return Compare(v.Raw, query, false) == 0 ? 1 : null;
        }
        var wanted = Analyze(query);
        var words = v.Words;
        bool found = wanted.Count > 0 && Enumerable.Range(0, Math.Max(0, words.Count - wanted.Count + 1))
            .Any(start => wanted.Select((w, i) => words[start + i] == w).All(x => x));
        return found ? wanted.Count : null;
    }

    /// <summary>
    /// AUTO allows no edit for words of one or two letters, one for three to five, two above.
    /// </summary>
    static double? Fuzzy(Value v, string term, string fuzziness)
    {
        int allowed = int.TryParse(fuzziness, out int n) ? n : term.Length < 3 ? 0 : term.Length < 6 ? 1 : 2;
        return v.Words.Any(w => Distance(w, term) <= allowed) ? 1 : null;
    }

    /// <summary>
    /// Edit distance counting a swap of two neighbouring letters as one edit.
    /// </summary>
    static int Distance(string a, string b)
    {
        var d = new int[a.Length + 1, b.Length + 1];
        for (int i = 0; i <= a.Length; i++)
        {
            for (int j = 0; j <= b.Length; j++)
            {
                d[i, j] = i == 0 ? j : j == 0 ? i
                    : Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
                if (i > 1 && j > 1 && a[i - 1] == b[j - 2] && a[i - 2] == b[j - 1])
                {
                    d[i, j] = Math.Min(d[i, j], d[i - 2, j - 2] + 1);
                }
            }
        }
        return d[a.Length, b.Length];
    }

    static double? Range(Value v, JsonObject bounds)
    {
        foreach (var (op, bound) in bounds)
        {
            if (bound == null || op is not ("gt" or "gte" or "lt" or "lte"))
            {
                continue;
            }
            int c = Compare(v.Raw, bound.ToString(), op is "gt" or "lte");
            bool ok = op switch { "gt" => c > 0, "gte" => c >= 0, "lt" => c < 0, _ => c <= 0 };
            if (!ok)
            {
                return null;
            }
        }
        return 1;
    }

    /// <summary>
    /// Numbers compare as numbers and dates as dates, anything else as text. A date without a time
    /// is rounded up to the end of its day where the bound asks for it (gt, lte).
    /// </summary>
    static int Compare(string a, string b, bool roundUp)
    {
        if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out double x)
            && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out double y))
        {
            return x.CompareTo(y);
        }
        if (DateLike.IsMatch(a) && DateLike.IsMatch(b))
        {
            DateTime da = DateTime.Parse(a.Replace('/', '-'), CultureInfo.InvariantCulture);
            DateTime db = DateTime.Parse(b.Replace('/', '-'), CultureInfo.InvariantCulture);
            if (roundUp && b.Length == 10)
            {
                db = db.AddDays(1).AddTicks(-1);
            }
            return da.CompareTo(db);
        }
        return string.CompareOrdinal(a, b);
    }

    /// <summary>
    /// Missing values sort last in either order.
    /// </summary>
    static int SortCompare(string a, string b, bool descending) =>
        a == null || b == null ? (a == null).CompareTo(b == null) : (descending ? -1 : 1) * Compare(a, b, false);

    static string SortValue((Doc Doc, double Score) hit, string field) => field switch
    {
        "_score" => hit.Score.ToString(CultureInfo.InvariantCulture),
        "_doc" => null,
        _ => Values(hit.Doc, field).FirstOrDefault()?.Raw
    };

    /// <summary>
    /// Sort is "field", { "field": "desc" } or { "field": { "order": "desc" } }, alone or in a list;
    /// _score sorts descending unless told, other fields ascending.
    /// </summary>
    static List<(string Field, bool Descending)> SortKeys(JsonNode sort)
    {
        var keys = new List<(string, bool)>();
        foreach (var item in Clauses(sort))
        {
            if (item is JsonValue)
            {
                keys.Add(((string)item, (string)item == "_score"));
                continue;
            }
            foreach (var (field, spec) in item.AsObject())
            {
                string order = spec is JsonObject o ? (string)o["order"] : spec?.ToString();
                keys.Add((field, order == null ? field == "_score" : order == "desc"));
            }
        }
        return keys;
    }

    /// <summary>
    /// Keeps the fields whose dotted path matches an include pattern (all when there is none) and
    /// no exclude pattern; objects on the way to a kept field are kept with it.
    /// </summary>
    static JsonNode Filter(JsonNode node, string path, string[] includes, string[] excludes)
    {
        if (node is JsonArray array)
        {
            return new JsonArray(array
                .Select(e => e is JsonObject or JsonArray ? Filter(e, path, includes, excludes) : includes.Length == 0 ? e?.DeepClone() : null)
                .Where(e => e is not null and not JsonObject { Count: 0 }).ToArray());
        }
        if (node is not JsonObject obj)
        {
            return node?.DeepClone();
        }
        var result = new JsonObject();
        foreach (var (key, value) in obj)
        {
            string p = path.Length == 0 ? key : path + "." + key;
            if (excludes.Any(e => Glob(e, p)))
            {
                continue;
            }
            bool whole = includes.Length == 0 || includes.Any(i => Glob(i, p));
            var kept = whole ? Filter(value, p, Array.Empty<string>(), excludes)
                : value is JsonObject or JsonArray ? Filter(value, p, includes, excludes) : null;
            if (whole || kept is JsonObject { Count: > 0 } or JsonArray { Count: > 0 })
            {
                result[key] = kept;
            }
        }
        return result;
    }

    public static bool Glob(string pattern, string text) =>
        Regex.IsMatch(text, "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.Singleline);

    public static string[] Strings(JsonNode node) => Clauses(node).Select(n => n.ToString()).ToArray();

    static IEnumerable<JsonNode> Clauses(JsonNode node) =>
        node switch { null => Enumerable.Empty<JsonNode>(), JsonArray a => a.Where(x => x != null), _ => new[] { node } };

    // ---- query_string: the query text is turned into the DSL above, clause by clause, the way
    // the query parser of Elasticsearch joins them (a default operator, AND / OR / NOT, + and -).

    record QueryStringOptions(string[] Fields, bool And, string Fuzziness);

    static JsonNode QueryString(JsonObject body)
    {
        // Field boosts such as title^2 are cut off, so they do not weight scores as they do in
        // Elasticsearch.
        string[] fields = Strings(body["fields"]).Select(f => f.Split('^')[0]).ToArray();
        var options = new QueryStringOptions(
            fields.Length > 0 ? fields : new[] { body["default_field"]?.ToString() ?? "*" },
            string.Equals(body["default_operator"]?.ToString(), "and", StringComparison.OrdinalIgnoreCase),
            body["fuzziness"]?.ToString() ?? "AUTO");
        var tokens = Lex(body["query"]?.ToString() ?? "");
        int position = 0;
        return ParseQuery(tokens, ref position, options, null) ?? new JsonObject { ["match_none"] = new JsonObject() };
    }

    /// <summary>
    /// Splits into words, "phrases", [ranges TO ...], ( ), the operators && || and the prefixes
    /// + - !; "field:" ends a token of its own.
    /// </summary>
    static List<string> Lex(string s)
    {
        var tokens = new List<string>();
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c))
            {
                i++;
            }
            else if (c is '(' or ')' or '+' or '-' or '!')
            {
                tokens.Add(c.ToString());
                i++;
            }
            else if (c is '&' or '|' && i + 1 < s.Length && s[i + 1] == c)
            {
                tokens.Add(new string(c, 2));
                i += 2;
            }
            else if (c is '"' or '[' or '{')
            {
                int end = s.IndexOfAny(c == '"' ? new[] { '"' } : new[] { ']', '}' }, i + 1);
                end = end < 0 ? s.Length - 1 : end;
                while (end + 1 < s.Length && !char.IsWhiteSpace(s[end + 1]) && s[end + 1] is not (')' or '('))
                {
                    end++;
                }
                tokens.Add(s[i..(end + 1)]);
                i = end + 1;
            }
            else
            {
                var word = new StringBuilder();
                while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] is not ('(' or ')'))
                {
                    int length = s[i] == '\\' && i + 1 < s.Length ? 2 : 1;
                    word.Append(s, i, length);
                    i += length;
                    if (word[^1] == ':' && (word.Length < 2 || word[^2] != '\\'))
                    {
                        break;
                    }
                }
                tokens.Add(word.ToString());
            }
        }
        return tokens;
    }

    static JsonNode ParseQuery(List<string> tokens, ref int i, QueryStringOptions options, string field)
    {
        var clauses = new List<(string Occur, JsonNode Query)>();
        while (i < tokens.Count && tokens[i] != ")")
        {
            string conjunction = tokens[i] switch { "AND" or "&&" => "AND", "OR" or "||" => "OR", _ => null };
            i += conjunction == null ? 0 : 1;
            string modifier = i < tokens.Count ? tokens[i] switch { "+" => "REQ", "-" or "!" or "NOT" => "NOT", _ => null } : null;
            i += modifier == null ? 0 : 1;
            JsonNode query = i < tokens.Count && tokens[i] != ")" ? ParseClause(tokens, ref i, options, field) : null;
            AddClause(clauses, conjunction, modifier, query, options.And);
        }
        if (clauses.Count == 1 && clauses[0].Occur != "must_not")
        {
            return clauses[0].Query;
        }
        if (clauses.Count == 0)
        {
            return null;
        }
        var result = new JsonObject();
        foreach (var group in clauses.GroupBy(c => c.Occur))
        {
            result[group.Key] = new JsonArray(group.Select(c => c.Query).ToArray());
        }
        return new JsonObject { ["bool"] = result };
    }

    /// <summary>
    /// The query parser's rule: AND makes the clause before required, OR (with the AND default)
    /// makes it optional; a clause is required unless OR or NOT introduces it (AND default), or
    /// optional unless + or AND does (OR default).
    /// </summary>
    static void AddClause(List<(string Occur, JsonNode Query)> clauses, string conjunction, string modifier, JsonNode query, bool and)
    {
        if (clauses.Count > 0 && clauses[^1].Occur != "must_not" && (conjunction == "AND" || (and && conjunction == "OR")))
        {
            clauses[^1] = (conjunction == "AND" ? "must" : "should", clauses[^1].Query);
        }
        if (query == null)
        {
            return;
        }
        bool prohibited = modifier == "NOT";
        bool required = and ? !prohibited && conjunction != "OR" : modifier == "REQ" || (conjunction == "AND" && !prohibited);
        clauses.Add((prohibited ? "must_not" : required ? "must" : "should", query));
    }

    static JsonNode ParseClause(List<string> tokens, ref int i, QueryStringOptions options, string field)
    {
        string token = tokens[i++];
        if (token == "(")
        {
            JsonNode inner = ParseQuery(tokens, ref i, options, field);
            i += i < tokens.Count ? 1 : 0;
            return inner;
        }
        if (token.Length > 1 && token.EndsWith(':') && !token.EndsWith("\\:"))
        {
            return i < tokens.Count ? ParseClause(tokens, ref i, options, token[..^1]) : null;
        }
        // A trailing ^boost is removed and does not change the score, unlike in Elasticsearch.
        token = Regex.Replace(token, @"\^[\d.]+$", "");
        if (token.StartsWith('"'))
        {
            string phrase = Unescape(token[1..Math.Max(1, token.LastIndexOf('"'))]);
            return Analyze(phrase).Count == 0 ? null : ForFields("match_phrase", phrase, options, field);
        }
        var range = Regex.Match(token, @"^([\[{])\s*(\S+)\s+TO\s+(\S+?)\s*([\]}])");
        if (range.Success)
        {
            var bounds = new JsonObject();
            if (range.Groups[2].Value != "*")
            {
                bounds[range.Groups[1].Value == "[" ? "gte" : "gt"] = range.Groups[2].Value;
            }
            if (range.Groups[3].Value != "*")
            {
                bounds[range.Groups[4].Value == "]" ? "lte" : "lt"] = range.Groups[3].Value;
            }
            return ForFields("range", bounds, options, field);
        }
        var fuzzy = Regex.Match(token, @"^(.*[^\\])~([\d.]*)$");
        if (fuzzy.Success)
        {
            string fuzziness = fuzzy.Groups[2].Value == "" ? options.Fuzziness : fuzzy.Groups[2].Value;
            return ForFields("fuzzy", new JsonObject { ["value"] = Unescape(fuzzy.Groups[1].Value).ToLowerInvariant(), ["fuzziness"] = fuzziness }, options, field);
        }
        if (Regex.IsMatch(token, @"(?<!\\)[*?]"))
        {
            return ForFields("wildcard", new JsonObject { ["value"] = Unescape(token).ToLowerInvariant() }, options, field);
        }
        string text = Unescape(token);
        return Analyze(text).Count == 0 && !DateLike.IsMatch(text) ? null
            : ForFields("match", new JsonObject { ["query"] = text, ["operator"] = options.And ? "and" : "or" }, options, field);
    }

    static JsonNode ForFields(string type, JsonNode argument, QueryStringOptions options, string field)
    {
        var queries = (field != null ? new[] { field } : options.Fields)
            .Select(f => new JsonObject { [type] = new JsonObject { [f] = argument.DeepClone() } })
            .ToArray<JsonNode>();
        return queries.Length == 1 ? queries[0] : new JsonObject { ["dis_max"] = new JsonObject { ["queries"] = new JsonArray(queries) } };
    }

    static JsonNode ForFields(string type, string argument, QueryStringOptions options, string field) =>
        ForFields(type, JsonValue.Create(argument), options, field);

    static string Unescape(string s) => Regex.Replace(s, @"\\(.)", "$1");
}
