using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.ContactTypes;

namespace Torsavex.CES.API.Core.Services.Interfaces.Settings
{
    /// <summary>
    /// Contract for the contact_types settings table. CRUD operations return a GenericApiResponse
    /// and the dropdown returns Filter items, so failures in the list are not reported through a
    /// response object.
    /// </summary>
    public interface IContactTypesService
    {
        /// <summary>
        /// Search for data within the contact_types according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(ContactTypeSearchModel model);

        /// <summary>
        /// Gets a contact_types entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(ContactTypeGetModel model);

        /// <summary>
        /// Creates a new contact_types entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(ContactTypeCreateModel model);

        /// <summary>
        /// Update a contact_types entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(ContactTypeUpdateModel model);

        /// <summary>
        /// Deletes a contact_types entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(ContactTypeDeleteModel model);

        /// <summary>
        /// Lists the data of the contact_types entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
