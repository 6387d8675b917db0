using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Configuration;

namespace Torsavex.CES.API.Core.Domain.Security
{
    /// <summary>
    /// RSA with the key pair of the settings (RSA:PublicKey and RSA:PrivateKey, PEM), read from
    /// appsettings.json beside the application or from the environment. Texts are carried in
    /// Base64.
    /// </summary>
    public static class RSA
    {
        private static readonly Lazy<System.Security.Cryptography.RSA> publicKey = new(() => Load("RSA:PublicKey"));
        private static readonly Lazy<System.Security.Cryptography.RSA> privateKey = new(() => Load("RSA:PrivateKey"));

        public static string Encrypt(string text) =>
            Convert.ToBase64String(publicKey.Value.Encrypt(Encoding.UTF8.GetBytes(text), RSAEncryptionPadding.Pkcs1));

        public static string Decrypt(string encryptedText) =>
            Encoding.UTF8.GetString(privateKey.Value.Decrypt(Convert.FromBase64String(encryptedText), RSAEncryptionPadding.Pkcs1));

        private static readonly Lazy<IConfiguration> configuration = new(() => new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json", optional: true)
            .AddEnvironmentVariables()
            .Build());

        private static System.Security.Cryptography.RSA Load(string key)
        {
            var rsa = System.Security.Cryptography.RSA.Create();
            rsa.ImportFromPem(configuration.Value[key] ?? throw new InvalidOperationException($"Setting {key} is missing."));
            return rsa;
        }
    }
}
