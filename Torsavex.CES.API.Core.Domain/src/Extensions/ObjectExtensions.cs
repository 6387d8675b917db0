/*
 * Converts objects to JSON bytes and back, and hashes an object by passing its JSON bytes to
 * MD5.Hash. Equal hashes therefore need the same serialized JSON, property order included.
 */
using System.Text;
using System.Text.Json;
using Torsavex.CES.API.Core.Domain.Security;

namespace Torsavex.CES.API.Core.Domain.Extensions
{
    public static class ObjectExtensions
    {
        public static byte[] ToByteArray(this object sourceObject)
        {
            var serializedObject = JsonSerializer.Serialize(sourceObject);

            // On .NET Core, Encoding.Default is UTF-8, which matches what ToObject's UTF-8 JSON
            // reader expects.
            return Encoding.Default.GetBytes(serializedObject);
        }

        public static T ToObject<T>(this byte[] sourceByteArray)
        {
            return JsonSerializer.Deserialize<T>(sourceByteArray);
        }

        public static string Hash(this object sourceObject)
        {
            return MD5.Hash(sourceObject.ToByteArray());
        }
    }
}
