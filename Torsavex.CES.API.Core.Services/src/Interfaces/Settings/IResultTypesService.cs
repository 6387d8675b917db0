/*
 * Result type settings contract mirroring the other settings services, with search, get, create,
 * update and delete each taking its own model and returning GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.ResultTypes;

namespace Torsavex.CES.API.Core.Services.Interfaces.Settings
{
    public interface IResultTypesService
    {
        Task<GenericApiResponse> SearchAsync(ResultTypeSearchModel model);
        Task<GenericApiResponse> GetAsync(ResultTypeGetModel model);
        Task<GenericApiResponse> CreateAsync(ResultTypeCreateModel model);
        Task<GenericApiResponse> UpdateAsync(ResultTypeUpdateModel model);
        Task<GenericApiResponse> DeleteAsync(ResultTypeDeleteModel model);
        /// <summary>
        /// Returns Filter items directly for a ListModel request.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
