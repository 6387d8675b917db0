/*
 * Refusal type settings contract: the five record operations each take a dedicated RefusalType
 * model and return a GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.RefusalTypes;

namespace Torsavex.CES.API.Core.Services.Interfaces.Settings
{
    public interface IRefusalTypesService
    {
        Task<GenericApiResponse> SearchAsync(RefusalTypeSearchModel model);
        Task<GenericApiResponse> GetAsync(RefusalTypeGetModel model);
        Task<GenericApiResponse> CreateAsync(RefusalTypeCreateModel model);
        Task<GenericApiResponse> UpdateAsync(RefusalTypeUpdateModel model);
        Task<GenericApiResponse> DeleteAsync(RefusalTypeDeleteModel model);
        /// <summary>
        /// Only member not wrapped in GenericApiResponse; it returns Filter items for the given
        /// ListModel.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
