/*
 * Legislation settings contract with the same shape as the other settings services: five
 * operations keyed by per-action models, each answered with a GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;

namespace Torsavex.CES.API.Core.Services.Interfaces.Settings
{
    public interface ILegislationsService
    {
        Task<GenericApiResponse> SearchAsync(LegislationSearchModel model);
        Task<GenericApiResponse> GetAsync(LegislationGetModel model);
        Task<GenericApiResponse> CreateAsync(LegislationCreateModel model);
        Task<GenericApiResponse> UpdateAsync(LegislationUpdateModel model);
        Task<GenericApiResponse> DeleteAsync(LegislationDeleteModel model);
        /// <summary>
        /// Lookup variant that yields Filter entries directly from a ListModel.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);
    }
}
