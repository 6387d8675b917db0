using Torsavex.CES.API.Core.Domain.Security;
using Xunit;

namespace Torsavex.CES.API.Tests;

public class LoginPasswordTests
{
    [Fact]
    public void StoredPasswordChecksOnlyTheSamePasswordSentThroughRsa()
    {
        // The key pair comes from the API's settings (appsettings.json beside the tests).
        // Stored as the users service does; sent encrypted as the login form does; checked as the login does.
        var stored = RSA.Encrypt(PBKDF2.Generate("Secret#123"));

        Assert.True(PBKDF2.IsValid(RSA.Decrypt(RSA.Encrypt("Secret#123")), RSA.Decrypt(stored)));
        Assert.False(PBKDF2.IsValid(RSA.Decrypt(RSA.Encrypt("secret#123")), RSA.Decrypt(stored)));
    }
}
