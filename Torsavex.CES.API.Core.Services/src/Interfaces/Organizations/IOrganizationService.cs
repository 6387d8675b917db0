using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Organizations;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Organizations
{
    /// <summary>
    /// Contract for organizations. Beyond the usual CRUD it covers publishing, history, cloning,
    /// code generation, end-date checks and tree branches. Most results come back in a
    /// GenericApiResponse, but the list, the code and the end-date check return raw values.
    /// </summary>
    public interface IOrganizationService
    {
        /// <summary>
        /// Search for data within the organizations according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(Domain.Models.Organizations.Settings.OrganizationSearchModel model);

        /// <summary>
        /// Gets a organizations entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(OrganizationGetModel model);

        /// <summary>
        /// Creates a new organizations entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(OrganizationCreateModel model);

        /// <summary>
        /// Update a organizations entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(OrganizationUpdateModel model);

        /// <summary>
        /// Deletes a organizations entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(OrganizationDeleteModel model);

        /// <summary>
        /// Performs the publish or cancel of the organization .
        /// </summary>
        Task<GenericApiResponse> ChangeStateAsync(OrganizationChangeStateModel model, bool overrideCommand = false);

        /// <summary>
        /// Performs the changing of the organization's history.
        /// </summary>
        Task<GenericApiResponse> GetHistoryAsync(OrganizationGetHistoryModel model);

        /// <summary>
        /// Performs the clone of the organization's.
        /// </summary>
        Task<GenericApiResponse> CloneAsync(OrganizationCloneModel model);

        /// <summary>
        /// Lists the data of the organizations entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);

        /// <summary>
        /// Returns the new code as a string, asynchronously. Nothing in this contract reserves the
        /// code, so two callers may receive the same value.
        /// </summary>
        Task<string> GenerateNewCode();

        /// <summary>
        /// Takes no arguments and returns result models rather than a GenericApiResponse, so it can
        /// be run without any user request.
        /// </summary>
        Task<IEnumerable<OrganizationEndDateResultModel>> CheckEndDateAsync();

        /// <summary>
        /// Identifies the organization by an IdVersion and not by id alone. The branch that comes
        /// back therefore depends on which version is passed in.
        /// </summary>
        Task<GenericApiResponse> GetTreeBranchAsync(Domain.Models.IdVersion organization);
    }
}
