using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Organizations.Settings;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Organizations.Settings
{
    /// <summary>
    /// Contract for the organizations_related_types settings table. Every write operation and the
    /// search return a GenericApiResponse, while the dropdown returns Filter items directly. The
    /// search model comes from the Organizations.Settings namespace, the same namespace
    /// IOrganizationService uses for its organization search.
    /// </summary>
    public interface IOrganizationRelatedTypesService
    {
        /// <summary>
        /// Search for data within the organizations_related_types according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(OrganizationRelatedTypeSearchModel model);

        /// <summary>
        /// Gets a organizations_related_types entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(OrganizationRelatedTypeGetModel model);

        /// <summary>
        /// Creates a new organizations_related_types entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(OrganizationRelatedTypeCreateModel model);

        /// <summary>
        /// Update a organizations_related_types entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(OrganizationRelatedTypeUpdateModel model);

        /// <summary>
        /// Deletes a organizations_related_types entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(OrganizationRelatedTypeDeleteModel model);

        /// <summary>
        /// Lists the data of the organizations_related_types entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
