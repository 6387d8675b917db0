using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare.PointOfCareAssociation;

using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare
{
    /// <summary>
    /// Contract for point-of-care associations. It covers search, add, remove and approve. Every
    /// operation documents the same results: 200 for success, 401 for an unauthorized caller and
    /// 500 for an error. It has no separate code for not-found or validation failures.
    /// </summary>
    public interface IPointOfCareAssociationService
    {
        /// <summary>
        /// Search associations related with entity.
        /// </summary>
        /// <returns>GenericModel response with 200 - Success, 401 - Unauthorized, or 500 - Error</returns>
        Task<GenericApiResponse> SearchAsync(PointOfCareAssociationSearchModel model);

        /// <summary>
        /// Add associations to entity.
        /// </summary>
        /// <returns>GenericModel response with 200 - Success, 401 - Unauthorized, or 500 - Error</returns>
        Task<GenericApiResponse> AddAsync(PointOfCareAssociationAddModel model);

        /// <summary>
        /// Remove associations to entity.
        /// </summary>
        /// <returns>GenericModel response with 200 - Success, 401 - Unauthorized, or 500 - Error</returns>
        Task<GenericApiResponse> RemoveAsync(PointOfCareAssociationRemoveModel model);

        /// <summary>
        /// Approve associations to entity.
        /// </summary>
        /// <returns>GenericModel response with 200 - Success, 401 - Unauthorized, or 500 - Error</returns>
        Task<GenericApiResponse> ApproveAsync(PointOfCareAssociationApproveModel model);
    }
}
