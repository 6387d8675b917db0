/*
 * Life event settings contract: search, get, create, update and delete each accept a model
 * specific to that action and return a GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.LifeEvents;

namespace Torsavex.CES.API.Core.Services.Interfaces.Settings
{
    public interface ILifeEventsService
    {
        Task<GenericApiResponse> SearchAsync(LifeEventSearchModel model);
        Task<GenericApiResponse> GetAsync(LifeEventGetModel model);
        Task<GenericApiResponse> CreateAsync(LifeEventCreateModel model);
        Task<GenericApiResponse> UpdateAsync(LifeEventUpdateModel model);
        Task<GenericApiResponse> DeleteAsync(LifeEventDeleteModel model);
        /// <summary>
        /// Takes the shared ListModel and returns unwrapped Filter items.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
