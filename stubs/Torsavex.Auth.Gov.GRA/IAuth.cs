// Stands in for Torsavex.Auth.Gov.GRA's IAuth, the government sign-in client.
namespace Torsavex.Auth.Gov.GRA;

public interface IAuth
{
    /// <summary>The address the browser is sent to for signing in; it comes back to the callback with a code and the state.</summary>
    Task<string> AuthorizationUrlAsync(string state);

    /// <summary>Turns the code the callback received into the signed-in person's attributes.</summary>
    Task<IEnumerable<AuthAttribute>> AuthorizationCallbackAsync(string code, string state);
}

public record AuthAttribute(string Name, string Value);
