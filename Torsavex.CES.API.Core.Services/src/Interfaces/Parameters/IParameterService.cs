/*
 * Declares asynchronous access to parameters: single typed values such as a timeout, level,
 * threshold or start date, plus search, get and update that return API responses.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Parameters;

using System;
using System.Threading.Tasks;

namespace Torsavex.CES.API.Core.Services.Interfaces.Parameters
{
    public interface IParameterService
    {
        Task<int> TokenTimeout();
        Task<int> HierarchicalMaxLevel();
        Task<int> DuplicateThreshold();
        Task<DateTime> ProjectStartDate();
        Task<GenericApiResponse> SearchAsync(ParameterSearchModel model);
        Task<GenericApiResponse> UpdateAsync(ParameterUpdateModel model);

        /// <summary>
        /// Returns a plain Task with no result, so callers get no status back, unlike the search,
        /// get and update methods.
        /// </summary>
        Task ClearParametersInRedisAsync();
        Task<GenericApiResponse> GetAsync(ParameterGetModel model);
    }
 }
