/*
 * Binds OrganizationDocument records to the organization index via the shared client base, with no
 * extra members.
 */
using Torsavex.CES.API.ElasticSearch.Documents;
using Torsavex.CES.API.ElasticSearch.Interfaces;

namespace Torsavex.CES.API.ElasticSearch.Indices
{
    public class OrganizationIndice : ElasticSearchClient<OrganizationDocument>, IOrganizationIndice
    {
        public OrganizationIndice(ElasticSearchSettings elasticSearchSettings)
            : base(elasticSearchSettings, "organization")
        { }
    }
}
