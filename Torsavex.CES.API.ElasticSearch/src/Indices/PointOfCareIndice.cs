/*
 * Binds PointOfCareDocument records to the pointofcare index, one of the indices the search alias
 * covers.
 */
using Torsavex.CES.API.ElasticSearch.Documents;
using Torsavex.CES.API.ElasticSearch.Interfaces;

namespace Torsavex.CES.API.ElasticSearch.Indices
{
    public class PointOfCareIndice : ElasticSearchClient<PointOfCareDocument>, IPointOfCareIndice
    {
        public PointOfCareIndice(ElasticSearchSettings elasticSearchSettings)
            : base(elasticSearchSettings, "pointofcare")
        { }
    }
}
