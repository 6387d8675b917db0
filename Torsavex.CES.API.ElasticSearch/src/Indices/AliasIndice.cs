/*
 * Searches the organization, service and point-of-care indices through one alias named search.
 * Each public method first ensures the alias exists, creating the three indices and binding the
 * alias if it does not, then queries through the base class's client. SearchAsync turns the
 * model's optional criteria into must clauses, pages and sorts by score, while the two other
 * methods fetch hits trimmed to one field. Every method logs debug output on success or an error
 * naming the index on failure, then wraps the raw response in an ElasticSearchResult.
 */
using Torsavex.CES.API.Core.Domain.Models.ElasticSearch;
using Torsavex.CES.API.ElasticSearch.Documents;
using Torsavex.CES.API.ElasticSearch.Exceptions;
using Torsavex.CES.API.ElasticSearch.Interfaces;
using Nest;

namespace Torsavex.CES.API.ElasticSearch.Indices
{
    public class AliasIndice : ElasticSearchClient<SearchResultDocument>, IAliasIndice
    {
        /// <summary>
        /// Same name the constructor hands to the base class; used for both the existence check and
        /// the alias binding.
        /// </summary>
        readonly string ALIASNAME = "search";

        public AliasIndice(ElasticSearchSettings elasticSearchSettings)
            : base (elasticSearchSettings, "search")
        {}

        /// <summary>
        /// Indices the alias covers; document and location are not among them, so searches here
        /// never return their records.
        /// </summary>
        private string[] GetIndices()
        {
            return new string[] { "organization", "service", "pointofcare" };
        }

        public async Task<ElasticSearchResult<SearchResultDocument>> SearchAsync(ElasticSearchSearchModel model)
        {
            // Runs before every search, so each call first issues an alias-existence request.
            CreateIndiceIfNotExists();

            var query = model.Query.PrepareQueryToSearchSingle();

            // Each clause added below goes into a bool must, so a hit has to satisfy all of them;
            // criteria left empty add nothing.
            var must = new List<Func<QueryContainerDescriptor<SearchResultDocument>, QueryContainer>>();

            if (!string.IsNullOrEmpty(query))
            {
                // Free-text clause over the default fields; the And operator makes every term
                // required, and automatic fuzziness tolerates small typos.
                must.Add(q => q
                    .QueryString(qs => qs
                        .AnalyzeWildcard()
                        .Lenient()
                        .Fuzziness(Fuzziness.Auto)
                        .Query(query)
                        .DefaultOperator(Operator.And)));
            }

            if (!string.IsNullOrEmpty(model.Abreviation))
            {
                // Same clause shape, limited to pt.abreviation.
                must.Add(q => q
                    .QueryString(qs => qs
                        .AnalyzeWildcard()
                        .Fields(f => f
                            .Fields("pt.abreviation"))
                        .Lenient()
                        .Fuzziness(Fuzziness.Auto)
                        .Query(model.Abreviation)
                        .DefaultOperator(Operator.And)));
            }

            if (!string.IsNullOrEmpty(model.Name))
            {
                must.Add(q => q
                    .QueryString(qs => qs
                        .AnalyzeWildcard()
                        .Fields(f => f
                            .Fields("pt.name"))
                        .Lenient()
                        .Fuzziness(Fuzziness.Auto)
                        .Query(model.Name)
                        .DefaultOperator(Operator.And)));
            }

            // Restricts hits to the named indices via the _index metadata field; only null skips
            // this clause.
            if (model.Index != null)
            {
                must.Add(
                    q => q
                        .Terms(c => c
                            .Field("_index")
                            .Terms(model!.Index!.ToArray())));
            }

            if (model.OrganizationParents != null)
            {
                // Matches parent organizations exactly on the keyword subfield rather than the
                // analysed text.
                must.Add(
                    q => q
                        .Terms(c => c
                            .Field("organizationParent.keyword")
                            .Terms(model.OrganizationParents.ToArray())));
            }

            // PageNumber is zero-based: page 2 with size 10 gives From 20, skipping the first
            // twenty hits. Only the fields listed by QueryHelper are returned, best score first.
            var result = await client.SearchAsync<SearchResultDocument>(s => s
                                                          .Query(q => q
                                                                .Bool(b => b.Must(must)))
                                                          .From(model.PageNumber * model.PageSize)
                                                          .Size(model.PageSize)
                                                          .Source(a => a
                                                                .Includes(i => i
                                                                    .Fields(QueryHelper.FieldsToResponse())))
                                                          .Sort(c => c.Descending("_score")));

            if (result.IsValid)
            {
                Core.Logger.LogEventViewer.OnInfo(result.DebugInformation.PrepareDebugInformation());
            }
            else
            {
                // The index name comes from the request URI: for /search/_search, Segments[1] is
                // "search/" and the slash is dropped.
                Core.Logger.LogEventViewer.OnError($"Erro ao tentar pesquisar no índice {result.ApiCall.Uri.Segments[1].Replace("/", "")} Elastic Search.");
            }
            return new ElasticSearchResult<SearchResultDocument>(result);
        }

        public async Task<ElasticSearchResult<SearchResultDocument>> GetTypesAsync()
        {
            CreateIndiceIfNotExists();

            // No query or size is set, so the default first page of hits comes back, each holding
            // only its index field.
            var result = await client.SearchAsync<SearchResultDocument>(s => s.Source(a => a
                                                                    .Includes(i => i
                                                                        .Fields(new string[] { "index" }))));

            if (result.IsValid)
            {
                Core.Logger.LogEventViewer.OnInfo(result.DebugInformation.PrepareDebugInformation());
            }
            else
            {
                Core.Logger.LogEventViewer.OnError($"Erro ao tentar pesquisar no índice {result.ApiCall.Uri.Segments[1].Replace("/", "")} Elastic Search.");
            }
            return new ElasticSearchResult<SearchResultDocument>(result);
        }

        public async Task<ElasticSearchResult<SearchResultDocument>> GetOrganizationsAsync()
        {
            CreateIndiceIfNotExists();

            // Same as GetTypesAsync but keeping only organizationParent.
            var result = await client.SearchAsync<SearchResultDocument>(s => s.Source(a => a
                                                                    .Includes(i => i
                                                                        .Fields(new string[] { "organizationParent" }))));

            if (result.IsValid)
            {
                Core.Logger.LogEventViewer.OnInfo(result.DebugInformation.PrepareDebugInformation());
            }
            else
            {
                Core.Logger.LogEventViewer.OnError($"Erro ao tentar pesquisar no índice {result.ApiCall.Uri.Segments[1].Replace("/", "")} Elastic Search.");
            }
            return new ElasticSearchResult<SearchResultDocument>(result);
        }

        #region Methods
        private void CreateIndiceIfNotExists()
        {
            // A synchronous check; if the alias already exists nothing else runs.
            var exist = client.Indices.AliasExists(ALIASNAME);
            if (!exist.Exists)
            {
                var indices = GetIndices();
                // Each index is created through the base helper before the alias is bound, since
                // an alias can only point at existing indices.
                foreach (var item in indices)
                {
                    base.CreateIndiceIfNotExists(item);
                }
                
                var response = client.Indices.BulkAlias(b => b.Add(a => a.Alias(ALIASNAME).Indices(indices)));
                if (!response.IsValid)
                {
                    // A failed binding throws, with the request URI as host and the debug output
                    // as message.
                    throw new ElasticSearchException(response.ApiCall.Uri.ToString(), response.DebugInformation);
                }
            }
        }
        #endregion
    }
}
