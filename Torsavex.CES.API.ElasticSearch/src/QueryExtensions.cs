/*
 * Turns user-typed search text into Lucene query_string syntax and shortens NEST debug text. It
 * also adds QueryContainerDescriptor helpers that add a clause only for non-empty values.
 * PrepareQueryToSearchSingle drops listed short words and ORs a prefix and a fuzzy form of each
 * word. PrepareQueryToSearch keeps quoted phrases and turns dates into ranges. It then expands
 * each token with wildcards or fuzziness and ORs the whole text as a phrase. Both log their input
 * and output.
 */
using Torsavex.CES.API.Core.Logger;
using Nest;

namespace Torsavex.CES.API.ElasticSearch;

public static class QueryExtensions
{
    public static string PrepareQueryToSearchSingle(this string query)
    {
        LogEventViewer.OnInfo("Original query: " + query);

        if (string.IsNullOrEmpty(query))
        {
            return query;
        }

        query = query.Trim();


        // The comparison is case-sensitive, so "De" is kept while "de" is dropped.
        string[] simpleWords = new string[] { "de", "do", "da", "a", "e", "no", "na", "em", "dos", "das", "com" };

        string[] queryArray = query.Split(" ", StringSplitOptions.RemoveEmptyEntries);

        List<string> queryList = new List<string>();

        foreach (string q in queryArray)
        {
            if (!simpleWords.Contains(q))
            {
                // For example, "casa de pedra" becomes "casa* || casa~ pedra* || pedra~".
                queryList.Add(q + "* || " + q + "~");
            }
        }

        string result = string.Join(" ", queryList.ToArray());

        LogEventViewer.OnInfo("Prepared query: " + result);

        return result;
    }

    public static string PrepareQueryToSearch(this string query, ConcactType type)
    {
        LogEventViewer.OnInfo("Original query: {0}", query);

        if (string.IsNullOrEmpty(query))
        {
            return query;
        }

        query = query.Trim();

        // A whitespace-only query ends here as an empty string.
        if (query.Length == 0)
        {
            return query;
        }

        // These ends are taken before odd quotes are stripped, so the curly-quote checks below
        // still see the original first and last characters.
        string firstChar = query.Substring(0, 1);
        string lastChar = query.Substring(query.Length - 1, 1);
        int countDoubleQuotesMarks = query.ToCharArray().Count(i => i == '"');

        if (query.Length == 1)
        {
            if (query.Equals("\""))
            {
                return string.Empty;
            }

            return query;
        }

        if (query.Length == 2)
        {
            if (firstChar.Equals("\"") && lastChar.Equals("\""))
            {
                return string.Empty;
            }
        }

        // An odd count means the quotes are unbalanced, so every straight quote is removed. For
        // example, `"abc` becomes `abc`.
        if (countDoubleQuotesMarks % 2 != 0)
        {
            query = query.Replace("\"", "").Trim();
        }

        if (query.Length >= 2)
        {
            string queryWithoutDoubleQuotesMarks = query.Trim('"', '“', '”');

            // A mixed pair such as a curly opening quote with a straight closing one is
            // normalized. `“casa azul"` loses its straight quote above and then returns as `"casa
            // azul"`.
            if (firstChar.Equals("“") || firstChar.Equals("”"))
            {
                if (lastChar == "\"")
                {
                    return $"\"{queryWithoutDoubleQuotesMarks}\"";
                }
            }

            if (lastChar.Equals("”") || lastChar.Equals("“"))
            {
                if (firstChar == "\"")
                {
                    return $"\"{queryWithoutDoubleQuotesMarks}\"";
                }
            }

            // Balanced straight quotes are returned unchanged as a phrase search.
            bool hasDoubleQuotesMarks = query.StartsWith("\"") && query.EndsWith("\"");

            if (hasDoubleQuotesMarks)
            {
                return query;
            }
        }

        // Splitting on single spaces and skipping empty items collapses repeated spaces. Any
        // remaining quotes are stripped from each token.
        string[] queryArray = query.Split(" ");

        query = string.Empty;

        foreach (string item in queryArray)
        {
            if (!string.IsNullOrEmpty(item))
            {
                query += item.Replace("\"", "") + " ";
            }
        }

        query = query.Trim();

        string[] queryList = query.Split(' ');
        string[] queryListSwap = new string[queryList.Length];

        DateTime value = DateTime.MinValue;

        for (int i = 0; i < queryList.Length; i++)
        {
            string tok = queryList[i];

            if (tok.Contains("-") || tok.Contains("/"))
            {
                // A 10-character token with "-" or "/" is parsed with the current culture. On
                // success it becomes a one-day range in yyyy-MM-dd form; otherwise it only gets
                // asterisks, and its slashes are not escaped.
                if (tok.Length == 10)
                {
                    DateTime.TryParse(tok, out value);

                    if (value != DateTime.MinValue)
                    {
                        var format = value.ToString("yyyy-MM-dd");

                        queryListSwap[i] = $"[{format} TO {format}]";

                        continue;
                    }

                    queryListSwap[i] = ConcatenateAsterisks(tok);

                    continue;
                }
            }

            // A "[" or "]" joined to a 10-character date becomes that end of a range. If the date
            // fails to parse, the slot stays null, and string.Join writes it as empty.
            if (tok.StartsWith("[") && tok.Length == 11)
            {
                DateTime.TryParse(tok.Replace("[", ""), out value);

                if (value != DateTime.MinValue)
                {
                    string format = value.ToString("yyyy-MM-dd");
                    queryListSwap[i] = $"[{format}";
                }
            }
            else if (tok.EndsWith("]") && tok.Length == 11)
            {
                DateTime.TryParse(tok.Replace("]", ""), out value);

                if (value != DateTime.MinValue)
                {
                    string format = value.ToString("yyyy-MM-dd");
                    queryListSwap[i] = $"{format}]";
                }
            }
            else
            {
                if (type == ConcactType.Asterisks)
                {
                    // Slashes are escaped because query_string reads "/" as the start of a regular
                    // expression.
                    queryListSwap[i] = ConcatenateAsterisks(tok).Replace("/", "\\/");
                }
                else
                {
                    queryListSwap[i] = ConcatenateFuzziness(tok).Replace("/", "\\/");
                }
            }
        }

        query = string.Join(' ', queryListSwap);

        // For example, "casa azul" with Asterisks gives `*casa* *azul* || "casa azul"`. Both words
        // are 4 characters long, so neither gets a fuzzy form.
        if (queryListSwap.Length > 1)
        {
            query += $" || \"{string.Join(' ', queryList)}\"";
        }

        LogEventViewer.OnInfo("Prepared query: {0}", query);

        return query.Replace("**", "");
    }

    public static string PrepareDebugInformation(this string debugInformation)
    {
        if (debugInformation == null)
        {
            return string.Empty;
        }

        int start;
        string result = string.Empty;

        try
        {
            // The text is expected to use CRLF line breaks. Without one, it is returned whole.
            start = debugInformation.IndexOf("\r\n");

            if (start > 0)
            {
                // The first line is cut to the part after its last "POST: ". The body between "#
                // Request:" and "# Response" is then appended.
                string[] temp1 = debugInformation.Substring(0, start).Split("POST: ");

                result = "POST " + temp1[^1];
                result += "\r\n";

                temp1 = debugInformation.Split("# Request:\r\n");

                temp1 = temp1[^1].Split("# Response");

                result += temp1[0];
            }
            else
            {
                result = debugInformation;
            }
        }
        catch (Exception e)
        {
            LogEventViewer.OnError(e);
        }

        return result;
    }

    public static QueryContainer QueryStringIfNotNull<TDocument>(this QueryContainerDescriptor<TDocument> q,
        string fieldName,
        string value) where TDocument : class
    {
        // "**" counts as empty here, as it would match everything.
        if (!string.IsNullOrEmpty(value) && !value.Equals("**"))
        {
            return q
                .QueryString(qs => qs
                    .DefaultField(fieldName)
                    .DefaultOperator(Operator.And).Query(value)
                );
        }

        return q;
    }

    public static QueryContainer MatchIfIsNotNull<TDocument>(this QueryContainerDescriptor<TDocument> q,
        string fieldName,
        string value) where TDocument : class
    {
        if (!string.IsNullOrEmpty(value))
        {
            return q.Match(ma => ma.Field(fieldName).Query(value));
        }

        return q;
    }

    public static QueryContainer MatchPhraseIfIsNotNull<TDocument>(this QueryContainerDescriptor<TDocument> q,
        string fieldName,
        string value) where TDocument : class
    {
        if (!string.IsNullOrEmpty(value))
        {
            return q.MatchPhrase(ma => ma.Field(fieldName).Query(value));
        }

        return q;
    }

    public static QueryContainer Match<TDocument>(this QueryContainerDescriptor<TDocument> q,
        string fieldName,
        string value) where TDocument : class
    {
        return q.Match(ma => ma.Field(fieldName).Query(value));
    }

    private static string ConcatenateFuzziness(string value)
    {
        string[] unconcat = new string[] { "&&", "||", "&", "|" };

        // Boolean operators pass through unchanged.
        if (unconcat.Contains(value))
        {
            return value;
        }

        if (!value.StartsWith("*") && !value.EndsWith("*"))
        {
            if (!value.StartsWith("\"") || !value.StartsWith("\""))
            {
                return value + "~";
            }
        }

        return value;
    }

    private static string ConcatenateAsterisks(string value)
    {
        string[] unconcat = new string[] { "&&", "||", "&", "|" };

        if (unconcat.Contains(value))
        {
            return value;
        }

        if (!value.StartsWith("*") && !value.EndsWith("*"))
        {
            if (!value.StartsWith("\"") || !value.StartsWith("\""))
            {
                // Words longer than 4 characters also get an edit-distance-1 form. For example,
                // "pedra" becomes "*pedra* || pedra~1".
                if (value.Length > 4)
                {
                    return $"*{value}* || {value}~1";
                }

                return "*" + value + "*";
            }
        }

        return value;
    }


    /// <summary>
    /// Selects the per-token expansion that PrepareQueryToSearch applies.
    /// </summary>
    public enum ConcactType
    {
        Asterisks,
        Fuzziness
    }
}
