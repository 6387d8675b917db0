// Stands in for Torsavex.Auth.Gov.GRA's Settings, bound from the API's "AuthGov" settings section.
namespace Torsavex.Auth.Gov.GRA;

public class Settings
{
    public static Settings Instance { get; set; }

    /// <summary>The API's own sign-in callback, e.g. http://127.0.0.1:5000/authcallback.</summary>
    public string RedirectUri { get; set; }

    /// <summary>The person who signs in through this stand-in.</summary>
    public string Email { get; set; }
    public string GivenName { get; set; }
    public string DisplayName { get; set; }
}
