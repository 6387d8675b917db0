/*
 * Contract for managing document types through search, get, create, update and delete models, each
 * answered by a GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Documents.Settings;
using Torsavex.CES.API.Core.Domain.Models.Lists;

namespace Torsavex.CES.API.Core.Services.Interfaces.Documents.Settings
{
    public interface IDocumentTypesService
    {
        Task<GenericApiResponse> SearchAsync(DocumentTypeSearchModel model);
        Task<GenericApiResponse> GetAsync(DocumentTypeGetModel model);
        Task<GenericApiResponse> CreateAsync(DocumentTypeCreateModel model);
        Task<GenericApiResponse> UpdateAsync(DocumentTypeUpdateModel model);
        Task<GenericApiResponse> DeleteAsync(DocumentTypeDeleteModel model);
        /// <summary>
        /// Returns Filter items directly for the given ListModel instead of a response wrapper.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
