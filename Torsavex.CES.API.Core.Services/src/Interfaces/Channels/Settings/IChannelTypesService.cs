/*
 * Contract for managing channel types through search, get, create, update and delete models, with
 * GenericApiResponse results.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Channels.Settings;
using Torsavex.CES.API.Core.Domain.Models.Lists;

namespace Torsavex.CES.API.Core.Services.Interfaces.Channels.Settings
{
    public interface IChannelTypesService
    {
        Task<GenericApiResponse> SearchAsync(ChannelTypeSearchModel model);
        Task<GenericApiResponse> GetAsync(ChannelTypeGetModel model);
        Task<GenericApiResponse> CreateAsync(ChannelTypeCreateModel model);
        Task<GenericApiResponse> UpdateAsync(ChannelTypeUpdateModel model);
        Task<GenericApiResponse> DeleteAsync(ChannelTypeDeleteModel model);
        /// <summary>
        /// Returns Filter items directly, without the response wrapper, chosen by a ListModel.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
