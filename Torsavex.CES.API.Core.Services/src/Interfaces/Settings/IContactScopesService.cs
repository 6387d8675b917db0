using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.ContactScopes;

namespace Torsavex.CES.API.Core.Services.Interfaces.Settings
{
    /// <summary>
    /// Contract for the contact_scopes settings table. It has the same shape as the other settings
    /// contracts: CRUD operations return a GenericApiResponse, and the dropdown returns Filter
    /// items built from a ListModel.
    /// </summary>
    public interface IContactScopesService
    {
        /// <summary>
        /// Search for data within the contact_scopes according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(ContactScopeSearchModel model);

        /// <summary>
        /// Gets a contact_scopes entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(ContactScopeGetModel model);

        /// <summary>
        /// Creates a new contact_scopes entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(ContactScopeCreateModel model);

        /// <summary>
        /// Update a contact_scopes entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(ContactScopeUpdateModel model);

        /// <summary>
        /// Deletes a contact_scopes entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(ContactScopeDeleteModel model);

        /// <summary>
        /// Lists the data of the contact_scopes entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
