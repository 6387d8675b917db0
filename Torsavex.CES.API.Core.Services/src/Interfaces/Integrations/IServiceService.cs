/*
 * Contract for service search in the integrations area, answering a SearchServiceModel with a
 * GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Integrations;

namespace Torsavex.CES.API.Core.Services.Interfaces.Integrations
{
    public interface IServiceService
    {
        Task<GenericApiResponse> SearchAsync(SearchServiceModel model);
    }
}
