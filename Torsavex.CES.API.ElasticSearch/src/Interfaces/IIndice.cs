/*
 * Minimal write contract: store a document under the given id.
 */
namespace Torsavex.CES.API.ElasticSearch.Interfaces
{
    public interface IIndice<TDocument>
    {
        Task CreateOrUpdateAsync(string id, TDocument document);
    }
}
