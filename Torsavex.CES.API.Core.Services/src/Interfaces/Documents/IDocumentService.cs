/*
 * Contract for documents: create, read, update and delete, plus state changes, history, cloning, a
 * filter list and code generation. Most members take a model for their operation and return a
 * GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Documents;
using Torsavex.CES.API.Core.Domain.Models.Lists;

namespace Torsavex.CES.API.Core.Services.Interfaces.Documents
{
    public interface IDocumentService
    {
        Task<GenericApiResponse> SearchAsync(DocumentSearchModel model);
        Task<GenericApiResponse> GetAsync(DocumentGetModel model);
        Task<GenericApiResponse> CreateAsync(DocumentCreateModel model);
        Task<GenericApiResponse> UpdateAsync(DocumentUpdateModel model);
        Task<GenericApiResponse> DeleteAsync(DocumentDeleteModel model);
        Task<GenericApiResponse> ChangeStateAsync(DocumentChangeStateModel model);
        Task<GenericApiResponse> GetHistoryAsync(DocumentGetHistoryModel model);
        Task<GenericApiResponse> CloneAsync(DocumentCloneModel model);
        /// <summary>
        /// Returns Filter items directly rather than a response wrapper.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
        /// <summary>
        /// Takes no input and returns the new code as a bare string, not wrapped in a response.
        /// </summary>
        Task<string> GenerateNewCode();
    }
}
