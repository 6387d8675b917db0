/*
 * Contract for integration-side document search; it shares its name with the IDocumentService in
 * Interfaces.Documents, so a file importing both namespaces must qualify it.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Integrations;

namespace Torsavex.CES.API.Core.Services.Interfaces.Integrations
{
    public interface IDocumentService
    {
        Task<GenericApiResponse> SearchAsync(SearchDocumentModel model);
    }
}
