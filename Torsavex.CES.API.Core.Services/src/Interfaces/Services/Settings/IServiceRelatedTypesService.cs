using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Services.Settings;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Services.Settings
{
    /// <summary>
    /// Contract for the services_related_types settings table. Results come back in a
    /// GenericApiResponse, except the dropdown, which returns Filter items directly. It is the
    /// service-side counterpart of the organizations_related_types contract.
    /// </summary>
    public interface IServiceRelatedTypesService
    {
        /// <summary>
        /// Search for data within the services_related_types according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(ServiceRelatedTypeSearchModel model);

        /// <summary>
        /// Gets a services_related_types entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(ServiceRelatedTypeGetModel model);

        /// <summary>
        /// Creates a new services_related_types entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(ServiceRelatedTypeCreateModel model);

        /// <summary>
        /// Update a services_related_types entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(ServiceRelatedTypeUpdateModel model);

        /// <summary>
        /// Deletes a services_related_types entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(ServiceRelatedTypeDeleteModel model);

        /// <summary>
        /// Lists the data of the services_related_types entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
