using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Services.ServiceAssociation;

using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Services
{
    /// <summary>
    /// Contract for service associations. It has the same shape as the point-of-care association
    /// contract, and every operation documents the same results: 200 for success, 401 for an
    /// unauthorized caller and 500 for an error.
    /// </summary>
    public interface IServiceAssociationService
    {
        /// <summary>
        /// Search associations related with entity.
        /// </summary>
        /// <returns>GenericModel response with 200 - Success, 401 - Unauthorized, or 500 - Error</returns>
        Task<GenericApiResponse> SearchAsync(ServiceAssociationSearchModel model);

        /// <summary>
        /// Add associations to entity.
        /// </summary>
        /// <returns>GenericModel response with 200 - Success, 401 - Unauthorized, or 500 - Error</returns>
        Task<GenericApiResponse> AddAsync(ServiceAssociationAddModel model);

        /// <summary>
        /// Remove associations to entity.
        /// </summary>
        /// <returns>GenericModel response with 200 - Success, 401 - Unauthorized, or 500 - Error</returns>
        Task<GenericApiResponse> RemoveAsync(ServiceAssociationRemoveModel model);

        /// <summary>
        /// Approve associations to entity.
        /// </summary>
        /// <returns>GenericModel response with 200 - Success, 401 - Unauthorized, or 500 - Error</returns>
        Task<GenericApiResponse> ApproveAsync(ServiceAssociationApproveModel model);
    }
}
