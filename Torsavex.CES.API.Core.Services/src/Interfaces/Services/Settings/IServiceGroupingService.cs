using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Services.Settings;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Services.Settings
{
    /// <summary>
    /// Contract for the services_groupings settings table. Its members match the other settings
    /// contracts one for one: search, get, create, update, delete, and a dropdown list that returns
    /// Filter items.
    /// </summary>
    public interface IServiceGroupingService
    {
        /// <summary>
        /// Search for data within the services_groupings according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(ServiceGroupingSearchModel model);

        /// <summary>
        /// Gets a services_groupings entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(ServiceGroupingGetModel model);

        /// <summary>
        /// Creates a new services_groupings entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(ServiceGroupingCreateModel model);

        /// <summary>
        /// Update a services_groupings entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(ServiceGroupingUpdateModel model);

        /// <summary>
        /// Deletes a services_groupings entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(ServiceGroupingDeleteModel model);

        /// <summary>
        /// Lists the data of the services_groupings entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
