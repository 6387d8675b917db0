using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Services.Settings;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Services.Settings
{
    /// <summary>
    /// Contract for the services_types settings table. It has CRUD operations plus a dropdown built
    /// from a ListModel, and exposes nothing to filter the types by group or category.
    /// </summary>
    public interface IServiceTypesService
    {
        /// <summary>
        /// Search for data within the services_types according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(ServiceTypeSearchModel model);

        /// <summary>
        /// Gets a services_types entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(ServiceTypeGetModel model);

        /// <summary>
        /// Creates a new services_types entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(ServiceTypeCreateModel model);

        /// <summary>
        /// Update a services_types entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(ServiceTypeUpdateModel model);

        /// <summary>
        /// Deletes a services_types entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(ServiceTypeDeleteModel model);

        /// <summary>
        /// Lists the data of the services_types entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
