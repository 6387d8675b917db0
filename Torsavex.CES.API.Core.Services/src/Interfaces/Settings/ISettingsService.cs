/*
 * Read-only lookups for shared settings data, each returning a list of Filter items rather than a
 * GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;

namespace Torsavex.CES.API.Core.Services.Interfaces.Settings
{
    public interface ISettingsService
    {
        /// <summary>
        /// The only lookup that takes no ListModel argument.
        /// </summary>
        Task<List<Filter>> LanguageListAsync();
        Task<List<Filter>> ObjectTypeListAsync(ListModel model);
        Task<List<Filter>> ParameterTypeListAsync(ListModel model);
        Task<List<Filter>> GetRecordStatesListAsync(ListModel model);
        Task<List<Filter>> GetPermissionsListAsync(ListModel model);
    }
}
