/*
 * Task queries in two groups, all returning GenericApiResponse: three searches driven by dedicated
 * search models and three card queries.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Tasks
{
    public interface ITaskService
    {
        Task<GenericApiResponse> SearchAsync(TaskSearchModel model);
        Task<GenericApiResponse> SearchAssociationsAsync(TaskSearchAssociationModel model);
        Task<GenericApiResponse> SearchEndTermsAsync(TaskSearchEndTermsModel model);

        /// <summary>
        /// Card queries take only a UserIdentity, with no search model.
        /// </summary>
        Task<GenericApiResponse> GetCardsAsync(UserIdentity userIdentity);
        Task<GenericApiResponse> GetCardsAssociationsAsync(UserIdentity userIdentity);
        Task<GenericApiResponse> GetCardEndTermsAsync(UserIdentity userIdentity);
    }
}
