/*
 * Contract for searching through the alias: the write operation inherited from IIndice plus a
 * filtered, paged search and two listing queries, all returning wrapped results.
 */
using Torsavex.CES.API.Core.Domain.Models.ElasticSearch;
using Torsavex.CES.API.ElasticSearch.Documents;

namespace Torsavex.CES.API.ElasticSearch.Interfaces
{
    public interface IAliasIndice : IIndice<SearchResultDocument>
    {
        Task<ElasticSearchResult<SearchResultDocument>> SearchAsync(ElasticSearchSearchModel model);

        Task<ElasticSearchResult<SearchResultDocument>> GetTypesAsync();

        Task<ElasticSearchResult<SearchResultDocument>> GetOrganizationsAsync();
    }
}
