/*
 * Contract for point-of-care search in the integrations area, answering a SearchPointOfCareModel
 * with a GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Integrations;

namespace Torsavex.CES.API.Core.Services.Interfaces.Integrations
{
    public interface IPointOfCareService
    {
        Task<GenericApiResponse> SearchAsync(SearchPointOfCareModel model);
    }
}
