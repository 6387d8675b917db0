/*
 * Authenticates machine clients by client id and secret, and returns a token from ITokenService
 * when they match an active client. LoginAsync looks the client up, compares secrets with
 * SecretsMatch, checks Active, then creates the token.
 */
using Torsavex.CES.API.Core.Data.Interfaces.Auth;
using Torsavex.CES.API.Core.Domain.Enums;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Account;
using Torsavex.CES.API.Core.Services.Interfaces.Accounts;
using Torsavex.CES.API.Core.Services.Interfaces.Tokens;
using System.Security.Cryptography;
using System.Text;

namespace Torsavex.CES.API.Core.Services.Accounts
{
    public class AuthClientService : IAuthClientService
    {
        private readonly IAuthClientRepository authClientRepository;
        private readonly ITokenService tokenService;

        public AuthClientService(IAuthClientRepository authClientRepository, ITokenService tokenService)
        {
            this.authClientRepository = authClientRepository;
            this.tokenService = tokenService;
        }
               
        public async Task<GenericApiResponse> LoginAsync(SystemLoginModel model)
        {
            var authClient = await authClientRepository.FirstOrDefaultAsync(i => i.PkClientId.Equals(model.ClientId));

            if (authClient == null)
                return new GenericApiResponse(ErrorCodes.ClientNotFound);

            // A wrong secret returns ClientNotFound, the same code as an unknown id, so callers
            // cannot tell the two apart; both secrets are compared as strings from ToString.
            if (!SecretsMatch(authClient.ClientSecret.ToString(), model.ClientSecret.ToString()))
                return new GenericApiResponse(ErrorCodes.ClientNotFound);
            
            // Active is checked only after the secret has matched.
            if (!authClient.Active)
                return new GenericApiResponse(ErrorCodes.UserNotActive);

            var res = await tokenService.CreateTokenAsync(authClient);
              
            return new GenericApiResponse(ErrorCodes.NoError, res);
        }

        /// <summary>
        /// FixedTimeEquals takes time that depends only on input length, not on where the bytes
        /// first differ, and inputs of different length return false; a null on either side returns
        /// false before any encoding.
        /// </summary>
        private static bool SecretsMatch(string expected, string provided)
        {
            if (expected == null || provided == null) return false;

            return CryptographicOperations.FixedTimeEquals(
                Encoding.UTF8.GetBytes(expected),
                Encoding.UTF8.GetBytes(provided));
        }
    }
}
