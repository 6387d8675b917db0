using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Services;

using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Domain.Models.Services;

namespace Torsavex.CES.API.Core.Services.Interfaces.Services
{
    /// <summary>
    /// Contract for services. It has CRUD, publish or cancel, history, clone, dropdown list, code
    /// generation and tree branch. ChangeStateAsync has an override flag that defaults to false, so
    /// normal calls go through the standard path and the override must be requested explicitly.
    /// </summary>
    public interface IServiceService
    {
        /// <summary>
        /// Search for data within the services according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(ServiceSearchModel model);

        /// <summary>
        /// Gets a services entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(ServiceGetModel model);

        /// <summary>
        /// Creates a new services entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(ServiceCreateModel model);

        /// <summary>
        /// Update a services entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(ServiceUpdateModel model);

        /// <summary>
        /// Deletes a services entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(ServiceDeleteModel model);

        /// <summary>
        /// Performs the publish or cancel of the service .
        /// </summary>
        Task<GenericApiResponse> ChangeStateAsync(ServiceChangeStateModel model, bool overrideCommand = false);

        /// <summary>
        /// Performs the changing of the service's history.
        /// </summary>
        Task<GenericApiResponse> GetHistoryAsync(ServiceGetHistoryModel model);

        /// <summary>
        /// Performs the clone of the service's.
        /// </summary>
        Task<GenericApiResponse> CloneAsync(ServiceCloneModel model);

        /// <summary>
        /// Lists the data of the services entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);


        /// <summary>
        /// The external flag selects between two ways of generating codes and defaults to false.
        /// Callers that create external services must pass true, or they receive a code from the
        /// internal scheme.
        /// </summary>
        Task<string> GenerateNewCode(bool external = false);

        /// <summary>
        /// The IdVersion makes the branch version-specific, in the same way as the organization and
        /// point-of-care counterparts.
        /// </summary>
        Task<GenericApiResponse> GetTreeBranchAsync(Domain.Models.IdVersion service);

    }
}
