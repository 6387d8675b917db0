using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Services.Settings;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Services.Settings
{
    /// <summary>
    /// Contract for the services_categories settings table. Search and all writes return a
    /// GenericApiResponse, while the dropdown returns Filter items built from a ListModel.
    /// </summary>
    public interface IServiceCategoriesService
    {
        /// <summary>
        /// Search for data within the services_categories according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(ServiceCategorySearchModel model);

        /// <summary>
        /// Gets a services_categories entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(ServiceCategoryGetModel model);

        /// <summary>
        /// Creates a new services_categories entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(ServiceCategoryCreateModel model);

        /// <summary>
        /// Update a services_categories entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(ServiceCategoryUpdateModel model);

        /// <summary>
        /// Deletes a services_categories entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(ServiceCategoryDeleteModel model);

        /// <summary>
        /// Lists the data of the services_categories entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
