/*
 * Contract for channel search, fetch, create, update and delete, each taking its own model and
 * returning a GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Channels;
using Torsavex.CES.API.Core.Domain.Models.Channels.Settings;


namespace Torsavex.CES.API.Core.Services.Interfaces.Channels
{
    public interface IChannelService
    {
        Task<GenericApiResponse> SearchAsync(ChannelSearchModel model);
        Task<GenericApiResponse> GetAsync(ChannelGetModel model);
        Task<GenericApiResponse> CreateAsync(ChannelCreateModel model);
        Task<GenericApiResponse> UpdateAsync(ChannelUpdateModel model);
        Task<GenericApiResponse> DeleteAsync(ChannelDeleteModel model);
        /// <summary>
        /// Unlike the other members, this returns plain Filter items and is selected by a language
        /// string instead of a model.
        /// </summary>
        Task<List<Filter>> GetListAsync(string Lang);
    }
}
