using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Organizations.Settings;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Organizations.Settings
{
    /// <summary>
    /// Contract for the organizations_types settings table. It differs from its sibling settings
    /// contracts only in the dropdown. That method also needs an OrganizationGroupTypeEnum, so each
    /// list holds the types of a single group, and callers must say which group they want.
    /// </summary>
    public interface IOrganizationTypesService
    {
        /// <summary>
        /// Search for data within the organizations_types according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(OrganizationTypeSearchModel model);

        /// <summary>
        /// Gets a organizations_types entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(OrganizationTypeGetModel model);

        /// <summary>
        /// Creates a new organizations_types entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(OrganizationTypeCreateModel model);

        /// <summary>
        /// Update a organizations_types entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(OrganizationTypeUpdateModel model);

        /// <summary>
        /// Deletes a organizations_types entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(OrganizationTypeDeleteModel model);

        /// <summary>
        /// Lists the data of the organizations_types entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model, OrganizationGroupTypeEnum organizationGroupTypeEnum);
    }
}
