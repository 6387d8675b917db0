/*
 * Builds signed HS256 JWTs either for a user or for a client system, using issuer, audience and
 * secret from JWTSettings and a lifetime taken from the parameter service. For users, the record
 * is reloaded with its profiles and permissions, and each active, non-deleted profile is enriched
 * with organization ids taken from the tree view service. That profile list is written to the user
 * session cache under the same lifetime before the token is built. The list is serialized into the
 * "profiles" claim only when permissions are requested. The client-system overload skips the user
 * lookup, cache and profiles, and only signs an identity claim set.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using Torsavex.CES.API.Core.Data.Entities.Auth;
using Torsavex.CES.API.Core.Data.Interfaces.Users;
using Torsavex.CES.API.Core.Domain.Config;
using Torsavex.CES.API.Core.Domain.Helpers;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Services.Interfaces.Parameters;
using Torsavex.CES.API.Core.Services.Interfaces.Tokens;
using Torsavex.CES.API.Core.Services.Interfaces.TreeView;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;

namespace Torsavex.CES.API.Core.Services.Tokens;

/// <summary>
///     Class responsible for creating and validating Jwt tokens.
/// </summary>
public class TokenService : Interfaces.Tokens.ITokenService
{
    /// <summary>
    /// Supplies issuer, audience and the secret whose UTF-8 bytes sign every token created here.
    /// </summary>
    private readonly JWTSettings jwtSettings;
    private readonly IUserRepository userRepository;
    private readonly IParameterService parameterService;
    private readonly ITreeViewService treeViewService;

    /// <summary>
    ///     Initialize a new instance of <see cref="TokenService" /> class.
    /// </summary>
    /// <param name="jwtSettings"><see cref="JWTSettings" />.</param>
    /// <param name="userRepository">
    ///     Repository of users for the system <see cref="IUserRepository" />.
    /// </param>
    /// <param name="parameterService">
    ///     Repository of parameters for the system <see cref="IParameterService" />
    ///     .
    /// </param>
    /// <param name="treeViewService">Service to get Organization Tree</param>
    public TokenService(JWTSettings jwtSettings,
        IUserRepository userRepository,
        IParameterService parameterService,
        ITreeViewService treeViewService)
    {
        this.jwtSettings = jwtSettings;
        this.userRepository = userRepository;
        this.parameterService = parameterService;
        this.treeViewService = treeViewService;
    }

    /// <summary>
    ///     Method responsible for creating a token from the authenticated user.
    /// </summary>
    /// <param name="userIdentity"><see cref="UserIdentity" />.</param>
    /// <param name="GeneratePermissions">Conditional to generate permissions.</param>
    /// <returns>Token result <see cref="Task{TokenResult}" />.</returns>
    public async Task<TokenResult> CreateTokenAsync(UserIdentity userIdentity, bool GeneratePermissions) =>
        await CreateTokenAsync(new Data.Entities.Users.User
        {
            PkUserId = userIdentity.Id,
            Name = userIdentity.Name
        }, GeneratePermissions);

    /// <summary>
    ///     Method responsible for creating a token from the authenticated user.
    /// </summary>
    /// <param name="user"><see cref="Data.Entities.Users.User" />.</param>
    /// <param name="GeneratePermissions">Conditional to generate permissions.</param>
    /// <returns>Token result <see cref="Task{TokenResult}" />.</returns>
    public async Task<TokenResult> CreateTokenAsync(Data.Entities.Users.User user, bool GeneratePermissions)
    {
        // Non-positive parameter values fall back to 15, so a returned 0 gives a 15-minute token
        // and a 15-minute cache entry.
        var TokenTimeout = await parameterService.TokenTimeout();
        TokenTimeout = TokenTimeout > 0 ? TokenTimeout : 15;

        // Reloads the user with profiles and their permissions; if no row matches PkUserId, the
        // caller's object is kept, which from the UserIdentity overload carries only Id and Name.
        user = await userRepository.Select()
                         .Include(x => x.UsersProfiles)
                         .ThenInclude(x => x.FkProfile)
                         .ThenInclude(x => x.ProfilesPermissions)
                         .FirstOrDefaultAsync(u => u.PkUserId == user.PkUserId)
               ?? user;

        // An empty or null Language yields the "pt" claim value.
        var lang = string.IsNullOrEmpty(user.Language) ? "pt" : user.Language;

        // A new Guid per call gives every issued token a distinct "jti" claim.
        var jti = Guid.NewGuid()
            .ToString();

        // Only profiles whose linked profile is active and not deleted are kept; Permissions stays
        // a lazy projection of permission ids, evaluated when the list is serialized.
        var profiles = user.UsersProfiles.Where(x => x.FkProfile.Active && !x.FkProfile.Deleted)
            .Select(x => new ProfileModel
            {
                Id = x.FkProfileId,
                OrganizationId = x.OrganizationId,
                Permissions =
                    x.FkProfile.ProfilesPermissions.Select(p => p.FkPermissionId),
            })
            .ToList();

        // Read once and reused for every profile's tree below.
        var HierarchicalMaxLevel = await parameterService.HierarchicalMaxLevel();
        foreach (var profile in profiles)
        {
            // Fetches the organization tree rooted at the profile's organization, one awaited call
            // per profile.
            var tree = await treeViewService
                .GetTreeAsync(new IdVersion(profile.OrganizationId));

            // Stores the ids returned from that tree for the configured maximum level, passing 0
            // as the starting argument.
            profile.TreeOrganizations = treeViewService.GetChildrenIds(tree, HierarchicalMaxLevel, 0);
        }

        // Caches the full profile list keyed by id followed by username, e.g. id 42 and username
        // "u1" give "42u1". It runs before the list may be cleared, so the session cache always
        // receives the profiles.
        await CacheManager.UserSessions.SetAsync($"{user.PkUserId}{user.Username}",
            JsonSerializer.Serialize(profiles),
            new TimeSpan(0,
                TokenTimeout,
                0));

        // Clearing only affects the token claim, which then serializes to an empty JSON array.
        if (!GeneratePermissions)
        {
            profiles.Clear();
        }

        // Name identifier, given name and email use the standard XML SOAP claim URIs; null display
        // name, name and email become empty strings after trimming.
        var authClaims = new List<Claim>
        {
            new(
                "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier",
                user.PkUserId.ToString()),
            new("username", user.Username),
            new("displayname", (user.DisplayName ?? "").Trim()),
            new(
                "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname", (user.Name ?? "").Trim()),
            new(
                "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress", (user.Email ?? "").Trim()),
            new("profiles", JsonSerializer.Serialize(profiles)),
            new("language", lang),
            new("jti", jti)
        };

        // Validators must derive the key from the same secret with the same UTF-8 encoding.
        var authSigningKey =
            new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwtSettings.SecretKey));

        // The expiry is local time plus the timeout; the token stores it as UTC.
        var token = new JwtSecurityToken(
            jwtSettings.ValidIssuer,
            jwtSettings.ValidAudience,
            authClaims,
            expires: DateTime.Now.AddMinutes(TokenTimeout),
            signingCredentials: new SigningCredentials(authSigningKey,
                "HS256"));

        // ValidTo is UTC, so it is converted back to local time for the caller.
        return new TokenResult
        {
            token = new JwtSecurityTokenHandler().WriteToken(token),
            expiration = token.ValidTo.ToLocalTime()
        };
    }

    /// <summary>
    ///     Method responsible for creating a token from the authenticated system.
    /// </summary>
    /// <param name="system"><see cref="AuthClient" />.</param>
    /// <returns>Token result <see cref="Task{TokenResult}" />.</returns>
    public async Task<TokenResult> CreateTokenAsync(AuthClient system)
    {
        var jti = Guid.NewGuid()
            .ToString();

        // Client tokens carry only the client id, trimmed name and a fresh jti, with no profiles
        // or language.
        var authClaims = new List<Claim>
        {
            new(
                "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier",
                system.PkClientId.ToString()),
            new(
                "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname", (system.Name ?? "").Trim()),
            new("jti", jti)
        };

        var authSigningKey =
            new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwtSettings.SecretKey));

        // Same 15-minute fallback as the user overload; no session cache entry is written for
        // clients.
        var TokenTimeout = await parameterService.TokenTimeout();
        TokenTimeout = TokenTimeout > 0 ? TokenTimeout : 15;

        var token = new JwtSecurityToken(
            jwtSettings.ValidIssuer,
            jwtSettings.ValidAudience,
            authClaims,
            expires: DateTime.Now.AddMinutes(TokenTimeout),
            signingCredentials: new SigningCredentials(authSigningKey,
                "HS256"));

        return new TokenResult
        {
            token = new JwtSecurityTokenHandler().WriteToken(token),
            expiration = token.ValidTo.ToLocalTime()
        };
    }
}
