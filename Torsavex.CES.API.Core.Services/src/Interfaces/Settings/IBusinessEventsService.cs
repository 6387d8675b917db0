using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.BusinessEvents;

namespace Torsavex.CES.API.Core.Services.Interfaces.Settings
{
    /// <summary>
    /// Contract for the business_events settings table. It offers search, get, create, update,
    /// delete and a dropdown list. Every call except the dropdown returns a GenericApiResponse.
    /// </summary>
    public interface IBusinessEventsService
    {
        /// <summary>
        /// Search for data within the business_events according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(BusinessEventSearchModel model);

        /// <summary>
        /// Gets a business_events entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(BusinessEventGetModel model);

        /// <summary>
        /// Creates a new business_events entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(BusinessEventCreateModel model);

        /// <summary>
        /// Update a business_events entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(BusinessEventUpdateModel model);

        /// <summary>
        /// Deletes a business_events entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(BusinessEventDeleteModel model);

        /// <summary>
        /// Lists the data of the business_events entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
