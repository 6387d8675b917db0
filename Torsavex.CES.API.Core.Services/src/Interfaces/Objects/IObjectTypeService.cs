using Torsavex.CES.API.Core.Domain.Models;

using System.Threading.Tasks;

using Torsavex.CES.API.Core.Domain.Models.Objects;

namespace Torsavex.CES.API.Core.Services.Interfaces.Objects
{
    /// <summary>
    /// Contract for object_types. It offers only get, update and list, with no create, search or
    /// delete, so the set of object types cannot be changed through this service. The list is
    /// filtered by language against object_cultures.
    /// </summary>
    public interface IObjectTypeService
    {
        /// <summary>
        /// Gets a object_types entity.
        /// </summary>
        Task<GenericApiResponse> GetAsync(ObjectTypeGetModel model);

        /// <summary>
        /// Update a object_types entity.
        /// </summary>
        Task<GenericApiResponse> UpdateAsync(ObjectTypeUpdateModel model);

        /// <summary>
        /// Lists the data of the object_types entity to dropdown with match in lang object_cultures.
        /// </summary>
        Task<GenericApiResponse> GetListAsync(string Lang);
    }
}
