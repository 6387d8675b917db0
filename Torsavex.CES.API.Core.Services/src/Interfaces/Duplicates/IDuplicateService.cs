/*
 * Contract for checking an object of any type T for duplicates, with an Override string passed
 * alongside.
 */
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;

namespace Torsavex.CES.API.Core.Services.Interfaces.Duplicates
{
    public interface IDuplicateService
    {
        Task<GenericApiResponse> CheckForDuplicatesAsync<T>(T obj, string Override);
    }
}
