using Torsavex.CES.API.Core.Domain.Security;
using Xunit;

namespace Torsavex.CES.API.Tests;

public class LoginPasswordTests
{
    [Fact]
    public void StoredPasswordChecksOnlyTheSamePasswordSentThroughRsa()
    {
        // The key pair comes from the settings; without one, a new pair is given through the environment.
        if (Environment.GetEnvironmentVariable("RSA__PrivateKey") == null)
        {
            using var key = System.Security.Cryptography.RSA.Create(2048);
            Environment.SetEnvironmentVariable("RSA__PublicKey", key.ExportSubjectPublicKeyInfoPem());
            Environment.SetEnvironmentVariable("RSA__PrivateKey", key.ExportPkcs8PrivateKeyPem());
        }

        // Stored as the users service does; sent encrypted as the login form does; checked as the login does.
        var stored = RSA.Encrypt(PBKDF2.Generate("Secret#123"));

        Assert.True(PBKDF2.IsValid(RSA.Decrypt(RSA.Encrypt("Secret#123")), RSA.Decrypt(stored)));
        Assert.False(PBKDF2.IsValid(RSA.Decrypt(RSA.Encrypt("secret#123")), RSA.Decrypt(stored)));
    }
}
