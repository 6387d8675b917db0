/*
 * Contract for economic activity settings: search, get, create, update and delete each take their
 * own request model and return a GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.EconomicActivities;

namespace Torsavex.CES.API.Core.Services.Interfaces.Settings
{
    public interface IEconomicActivitiesService
    {
        Task<GenericApiResponse> SearchAsync(EconomicActivitySearchModel model);
        Task<GenericApiResponse> GetAsync(EconomicActivityGetModel model);
        Task<GenericApiResponse> CreateAsync(EconomicActivityCreateModel model);
        Task<GenericApiResponse> UpdateAsync(EconomicActivityUpdateModel model);
        Task<GenericApiResponse> DeleteAsync(EconomicActivityDeleteModel model);
        /// <summary>
        /// Returns a bare Filter list from the shared ListModel, not a GenericApiResponse.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
