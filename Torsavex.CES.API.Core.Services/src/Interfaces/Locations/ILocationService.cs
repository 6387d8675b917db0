/*
 * Contract for locations: create, read, update and delete, plus state changes, history, cloning, a
 * filter list and code generation, matching the member set of the documents interface.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Locations;

namespace Torsavex.CES.API.Core.Services.Interfaces.Locations
{
    public interface ILocationService
    {
        Task<GenericApiResponse> SearchAsync(LocationSearchModel model);

        Task<GenericApiResponse> GetAsync(LocationGetModel model);

        Task<GenericApiResponse> CreateAsync(LocationCreateModel model);

        Task<GenericApiResponse> UpdateAsync(LocationUpdateModel model);

        Task<GenericApiResponse> DeleteAsync(LocationDeleteModel model);

        /// <summary>
        /// OverridePermission defaults to false, so callers that omit it pass false; it is the only
        /// optional parameter in this interface.
        /// </summary>
        Task<GenericApiResponse> ChangeStateAsync(LocationChangeStateModel model, bool OverridePermission = false);

        Task<GenericApiResponse> GetHistoryAsync(LocationGetHistoryModel model);

        Task<GenericApiResponse> CloneAsync(LocationCloneModel model);

        Task<List<Filter>> GetListAsync(ListModel model);

        /// <summary>
        /// Returns the new code as a plain string, not wrapped in a response.
        /// </summary>
        Task<string> GenerateNewCode();
    }
}
