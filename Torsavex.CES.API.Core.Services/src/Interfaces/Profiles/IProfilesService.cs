using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Profiles;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Profiles
{
    /// <summary>
    /// Contract for profiles. It has the usual CRUD operations returning GenericApiResponse. Its
    /// dropdown takes no ListModel, so callers cannot filter the profile list; the list is always
    /// built the same way.
    /// </summary>
    public interface IProfilesService
    {
        /// <summary>
        /// Search for data within the profiles according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(ProfileSearchModel model);

        /// <summary>
        /// Gets a profiles entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(ProfileGetModel model);

        /// <summary>
        /// Creates a new profiles entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(ProfileCreateModel model);

        /// <summary>
        /// Update a profiles entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(ProfileUpdateModel model);

        /// <summary>
        /// Deletes a profiles entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(ProfileDeleteModel model);

        /// <summary>
        /// Lists the data of the profiles entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync();
    }
}
