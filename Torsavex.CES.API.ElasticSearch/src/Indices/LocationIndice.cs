/*
 * Binds LocationDocument records to the location index via the shared client base, adding nothing
 * else.
 */
using Torsavex.CES.API.ElasticSearch.Documents;
using Torsavex.CES.API.ElasticSearch.Interfaces;

namespace Torsavex.CES.API.ElasticSearch.Indices
{
    public class LocationIndice : ElasticSearchClient<LocationDocument>, ILocationIndice
    {
        public LocationIndice(ElasticSearchSettings elasticSearchSettings)
            : base(elasticSearchSettings, "location")
        { }
    }
}
