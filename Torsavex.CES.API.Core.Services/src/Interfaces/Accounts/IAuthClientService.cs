/*
 * Contract for client id and secret login, implemented by AuthClientService, which puts a token in
 * the response.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Account;

namespace Torsavex.CES.API.Core.Services.Interfaces.Accounts
{
    public interface IAuthClientService
    {
        Task<GenericApiResponse> LoginAsync(SystemLoginModel model);
    }
}
