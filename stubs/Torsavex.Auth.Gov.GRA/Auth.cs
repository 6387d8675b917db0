// Stands in for Torsavex.Auth.Gov.GRA's Auth: no government service is asked. The authorization
// address leads straight to Settings.RedirectUri with a one-time code, and the code is turned back
// into the attributes (Email, givenName, displayName) of the person named in Settings.
using System.Collections.Concurrent;

namespace Torsavex.Auth.Gov.GRA;

public class Auth : IAuth
{
    private readonly Settings settings;
    private readonly ConcurrentDictionary<string, AuthAttribute[]> codes = new();

    public Auth(Settings settings)
    {
        this.settings = settings;
    }

    public Task<string> AuthorizationUrlAsync(string state)
    {
        var code = Guid.NewGuid().ToString("N");
        codes[code] = new[]
        {
            new AuthAttribute("Email", settings.Email),
            new AuthAttribute("givenName", settings.GivenName),
            new AuthAttribute("displayName", settings.DisplayName)
        };
        return Task.FromResult($"{settings.RedirectUri}?code={code}&state={Uri.EscapeDataString(state)}");
    }

    public Task<IEnumerable<AuthAttribute>> AuthorizationCallbackAsync(string code, string state)
    {
        if (code == null || !codes.TryRemove(code, out var attributes))
            throw new InvalidOperationException("Unknown or used authorization code.");
        return Task.FromResult<IEnumerable<AuthAttribute>>(attributes);
    }
}
