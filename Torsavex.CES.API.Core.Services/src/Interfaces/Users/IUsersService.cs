/*
 * User management contract: the usual search, get, create, update and delete operations plus
 * account actions, most returning GenericApiResponse.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Users;

namespace Torsavex.CES.API.Core.Services.Interfaces.Users
{
    public interface IUsersService
    {
        Task<GenericApiResponse> SearchAsync(UserSearchModel model);
        Task<GenericApiResponse> GetAsync(UserGetModel model);
        Task<GenericApiResponse> CreateAsync(UserCreateModel model);
        Task<GenericApiResponse> UpdateAsync(UserUpdateModel model);
        Task<GenericApiResponse> DeleteAsync(UserDeleteModel model);

        Task<GenericApiResponse> ChangeLanguageAsync(UserChangeLanguageModel model);
        Task<GenericApiResponse> GetByEmailAsync(UserGetByEmailModel model);
        Task<GenericApiResponse> ChangePasswordAsync(UserChangePasswordModel model);
        /// <summary>
        /// Returns a nullable UserIdentity directly instead of a wrapped response, reusing the
        /// UserGetModel accepted by GetAsync.
        /// </summary>
        Task<UserIdentity?> GetUserIdentityAsync(UserGetModel model);
        /// <summary>
        /// Takes a raw entity id and yields plain ints, not user models.
        /// </summary>
        Task<IEnumerable<int>> GetEntityAdminUsersAsync(int EntityId);
        Task<GenericApiResponse> GenerateNewPasswordAsync(UserGenerateNewPasswordModel model);
    }
}
