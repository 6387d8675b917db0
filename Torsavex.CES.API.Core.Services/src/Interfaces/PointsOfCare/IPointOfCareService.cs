using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;

using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Domain.Models.PointsOfCare;

namespace Torsavex.CES.API.Core.Services.Interfaces.PointsOfCare
{
    /// <summary>
    /// Contract for points of care. It mirrors IOrganizationService with CRUD, publish or cancel,
    /// history, clone, list, code generation and tree branch, but has no end-date check. The
    /// override flag on ChangeStateAsync is named OverridePermission here, while the organization
    /// and service contracts call it overrideCommand.
    /// </summary>
    public interface IPointOfCareService
    {
        /// <summary>
        /// Search for data within the points_of_care according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(PointOfCareSearchModel model);

        /// <summary>
        /// Gets a points_of_care entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(PointOfCareGetModel model);

        /// <summary>
        /// Creates a new points_of_care entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(PointOfCareCreateModel model);

        /// <summary>
        /// Update a points_of_care entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(PointOfCareUpdateModel model);

        /// <summary>
        /// Deletes a points_of_care entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(PointOfCareDeleteModel model);

        /// <summary>
        /// Performs the publish or cancel of the point of care .
        /// </summary>
        Task<GenericApiResponse> ChangeStateAsync(PointOfCareChangeStateModel model, bool OverridePermission = false);

        /// <summary>
        /// Performs the changing of the point of care's history.
        /// </summary>
        Task<GenericApiResponse> GetHistoryAsync(PointOfCareGetHistoryModel model);


        /// <summary>
        /// Performs the clone of the point of care's.
        /// </summary>
        Task<GenericApiResponse> CloneAsync(PointOfCareCloneModel model);

        /// <summary>
        /// Lists the data of the points_of_care entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(ListModel model);

        /// <summary>
        /// Takes no arguments, unlike the service version, which has an external flag.
        /// Point-of-care codes therefore come from a single scheme.
        /// </summary>
        Task<string> GenerateNewCode();

        /// <summary>
        /// The IdVersion pins a specific version of the point of care, so branches of different
        /// versions can be requested separately.
        /// </summary>
        Task<GenericApiResponse> GetTreeBranchAsync(Domain.Models.IdVersion pointOfCare);

    }
}
