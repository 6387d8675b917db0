using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Recipients.Settings;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Recipients.Settings
{
    /// <summary>
    /// Contract for the recipients_types settings table. All operations return a GenericApiResponse
    /// except the dropdown, which returns Filter items. The signatures match the other settings
    /// contracts, so the same calling pattern applies.
    /// </summary>
    public interface IRecipientTypesService
    {
        /// <summary>
        /// Search for data within the recipients_types according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(RecipientTypeSearchModel model);

        /// <summary>
        /// Gets a recipients_types entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(RecipientTypeGetModel model);

        /// <summary>
        /// Creates a new recipients_types entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(RecipientTypeCreateModel model);

        /// <summary>
        /// Update a recipients_types entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(RecipientTypeUpdateModel model);

        /// <summary>
        /// Deletes a recipients_types entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(RecipientTypeDeleteModel model);

        /// <summary>
        /// Lists the data of the recipients_types entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
