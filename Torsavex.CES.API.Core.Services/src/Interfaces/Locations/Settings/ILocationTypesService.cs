using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Locations.Settings;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Objects;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Locations.Settings
{
    /// <summary>
    /// Service contract for the location_types settings table. Search, get, create, update and
    /// delete all wrap their outcome in a GenericApiResponse, while the dropdown list returns plain
    /// Filter items. Callers must therefore read success or failure from the response object, not
    /// from an exception, for every operation except the list.
    /// </summary>
    public interface ILocationTypesService
    {

        /// <summary>
        /// Search for data within the location_types according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(LocationTypeSearchModel model);

        /// <summary>
        /// Gets a location_types entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(LocationTypeGetModel model);

        /// <summary>
        /// Creates a new location_types entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(LocationTypeCreateModel model);

        /// <summary>
        /// Update a location_types entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(LocationTypeUpdateModel model);

        /// <summary>
        /// Deletes a location_types entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(LocationTypeDeleteModel model);

        /// <summary>
        /// Lists the data of the location_types entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
