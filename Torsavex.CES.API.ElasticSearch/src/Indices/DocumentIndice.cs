/*
 * Binds DocumentDocument records to the document index via the shared client base, adding no
 * behaviour of its own.
 */
using Torsavex.CES.API.ElasticSearch.Documents;
using Torsavex.CES.API.ElasticSearch.Interfaces;

namespace Torsavex.CES.API.ElasticSearch.Indices
{
    public class DocumentIndice : ElasticSearchClient<DocumentDocument>, IDocumentIndice
    {
        public DocumentIndice(ElasticSearchSettings elasticSearchSettings)
            : base(elasticSearchSettings, "document")
        { }
    }
}
