/*
 * Integration-side location search, with the same interface name as
 * Interfaces.Locations.ILocationService and kept apart from it by namespace.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Integrations;

namespace Torsavex.CES.API.Core.Services.Interfaces.Integrations
{
    public interface ILocationService
    {
        Task<GenericApiResponse> SearchAsync(SearchLocationModel model);
    }
}
