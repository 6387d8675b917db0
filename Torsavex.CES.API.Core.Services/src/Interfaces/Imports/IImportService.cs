/*
 * Contract for importing organizations, locations, services and points of care from an
 * ImportModel, and for querying import status.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Imports;

namespace Torsavex.CES.API.Core.Services.Interfaces.Imports
{
    public interface IImportService
    {
        Task<GenericApiResponse> ImportOrganizationAsync(ImportModel model);
        Task<GenericApiResponse> ImportLocationAsync(ImportModel model);
        Task<GenericApiResponse> ImportServiceAsync(ImportModel model);
        Task<GenericApiResponse> ImportPointOfCareAsync(ImportModel model);
        /// <summary>
        /// Import status is searched by user id, but fetched singly by a string id, either as data
        /// or as a file.
        /// </summary>
        Task<GenericApiResponse> SearchImportStatusAsync(int UserId);
        Task<GenericApiResponse> GetImportStatusAsync(string Id);
        Task<GenericApiResponse> GetImportStatusFileAsync(string Id);
        
    }
}
