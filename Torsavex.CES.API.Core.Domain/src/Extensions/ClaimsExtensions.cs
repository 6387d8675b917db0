/*
 * Rebuilds identities from a claims set. Both methods return null when the claims or the
 * NameIdentifier claim are missing. UserIdentity parses the id as int, takes username, given name
 * and display name if present, and requires email, language and JSON profiles claims.
 * SystemIdentity parses the id as a Guid and may leave the name null.
 */
using System.Security.Claims;
using System.Text.Json;
using Torsavex.CES.API.Core.Domain.Models;

namespace Torsavex.CES.API.Core.Domain.Extensions
{
    public static class ClaimsExtensions
    {
        public static UserIdentity UserIdentity(this IEnumerable<Claim> claims)
        {
            if (claims == null) return null;

            // SingleOrDefault throws when two NameIdentifier claims exist. Single on the required
            // claims also throws when one is missing or repeated, and int.Parse throws on
            // non-numeric ids.
            var nameidentifierClaim = claims.SingleOrDefault(i => i.Type == ClaimTypes.NameIdentifier);

            if (nameidentifierClaim == null) return null;

            return new UserIdentity
            {
                Id = int.Parse(nameidentifierClaim.Value),
                Username = claims.SingleOrDefault(i => i.Type == "username")?.Value,
                Name = claims.SingleOrDefault(i => i.Type == ClaimTypes.GivenName)?.Value,
                DisplayName = claims.SingleOrDefault(i => i.Type == "displayname")?.Value,
                Email = claims.Single(i => i.Type == ClaimTypes.Email).Value,
                Language = claims.Single(i => i.Type == "language").Value,
                Profiles = JsonSerializer.Deserialize<IEnumerable<ProfileModel>>(claims.Single(i => i.Type == "profiles").Value)
            };
        }

        public static SystemIdentity SystemIdentity(this IEnumerable<Claim> claims)
        {
            if (claims == null) return null;

            // Guid.Parse throws when the NameIdentifier value isn't a GUID.
            var nameidentifierClaim = claims.SingleOrDefault(i => i.Type == ClaimTypes.NameIdentifier);

            if (nameidentifierClaim == null) return null;

            return new SystemIdentity
            {
                ClientId = Guid.Parse(nameidentifierClaim.Value),
                ClientName = claims.SingleOrDefault(i => i.Type == ClaimTypes.GivenName)?.Value
            };
        }
    }
}
