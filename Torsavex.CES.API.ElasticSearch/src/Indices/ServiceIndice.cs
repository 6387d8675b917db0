/*
 * Binds ServiceDocument records to the service index, one of the indices the search alias covers.
 */
using Torsavex.CES.API.ElasticSearch.Documents;
using Torsavex.CES.API.ElasticSearch.Interfaces;

namespace Torsavex.CES.API.ElasticSearch.Indices
{
    public class ServiceIndice : ElasticSearchClient<ServiceDocument>, IServiceIndice
    {
        public ServiceIndice(ElasticSearchSettings elasticSearchSettings)
            : base(elasticSearchSettings, "service")
        { }
    }
}
