namespace Torsavex.CES.API.Core.Domain.Security
{
    public static class MD5
    {
        /// <summary>
        /// The MD5 digest of the bytes, in lowercase hexadecimal.
        /// </summary>
        public static string Hash(byte[] data) =>
            Convert.ToHexString(System.Security.Cryptography.MD5.HashData(data)).ToLowerInvariant();
    }
}
