/*
 * Adds no members; it only binds IIndice to DocumentDocument as its own type.
 */
using Torsavex.CES.API.ElasticSearch.Documents;

namespace Torsavex.CES.API.ElasticSearch.Interfaces
{
    public interface IDocumentIndice : IIndice<DocumentDocument>
    {
    }
}
