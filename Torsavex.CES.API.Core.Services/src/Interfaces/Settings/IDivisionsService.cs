using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Lists;
using Torsavex.CES.API.Core.Domain.Models.Settings.Divisions;

using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Domain.Enums;

namespace Torsavex.CES.API.Core.Services.Interfaces.Settings
{
    /// <summary>
    /// Contract for divisions. Besides CRUD, it offers three lookups: divisions of one type,
    /// division types, and a full tree. The division dropdown needs a DivisionTypeEnum rather than
    /// a ListModel, so each call lists a single type. The tree takes no filter and returns every
    /// division together with its type.
    /// </summary>
    public interface IDivisionsService
    {
        /// <summary>
        /// Search for data within the divisions according to the indicated filters.
        /// </summary>
        Task<GenericApiResponse> SearchAsync(DivisionSearchModel model);

        /// <summary>
        /// Gets a divisions entity
        /// </summary>
        Task<GenericApiResponse> GetAsync(DivisionGetModel model);

        /// <summary>
        /// Creates a new divisions entity.
        /// </summary>
        Task<GenericApiResponse> CreateAsync(DivisionCreateModel model);

        /// <summary>
        /// Update a divisions entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(DivisionUpdateModel model);

        /// <summary>
        /// Deletes a divisions entity.
        /// </summary>
        Task<GenericApiResponse> DeleteAsync(DivisionDeleteModel model);

        /// <summary>
        /// Lists the data of the divisions entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetListAsync(DivisionTypeEnum divisionTypeEnum);

        /// <summary>
        /// Lists the data of the divisions_types entity to dropdown.
        /// </summary>
        Task<List<Filter>> GetTypeListAsync(ListModel model);

        /// <summary>
        /// Retrieves a hierarchical structure of all Divisions with their types.
        /// </summary>
        Task<List<FilterNode>> GetDivisionHierarchicalTreeAsync();
    }


}
