/*
 * Contract for organization search in the integrations area, taking a SearchOrganizationModel and
 * returning a GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Integrations;

namespace Torsavex.CES.API.Core.Services.Interfaces.Integrations
{
    public interface IOrganizationService
    {
        Task<GenericApiResponse> SearchAsync(SearchOrganizationModel model);
    }
}
