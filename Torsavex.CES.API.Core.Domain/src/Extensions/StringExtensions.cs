/*
 * String helpers for capitalizing the first character, accent- and case-insensitive substring
 * search, Base64 round trips and tag removal.
 */
using System.Globalization;
using System.Text;

namespace Torsavex.CES.API.Core.Domain.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// ToUpper uses the current culture, and null or empty input is returned unchanged.
        /// </summary>
        public static string FirstCharToUpper(this string input) =>
            string.IsNullOrEmpty(input)
                ? input
                : string.Concat(input[0].ToString().ToUpper(), input.AsSpan(1));

        public static bool ComplexContains(this string source, string value)
        {
            if (value == null) return false;

            // IgnoreNonSpace drops accents and IgnoreSymbols drops punctuation and spaces, so "Sao
            // Paulo" is found in "são-paulo".
            return CultureInfo.InvariantCulture.CompareInfo.IndexOf(source, value, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace | CompareOptions.IgnoreSymbols) != -1;
        }

        public static string EncodeBase64(this string String)
        {
            // On .NET Core, Encoding.Default is UTF-8, so this pairs with DecodeBase64's UTF-8
            // read.
            return Convert.ToBase64String(Encoding.Default.GetBytes(String));
        }

        public static string DecodeBase64(this string encodedString)
        {
            var data = Convert.FromBase64String(encodedString);

            return Encoding.UTF8.GetString(data);
        }

        public static string StripHTML(this string input)
        {
            // The lazy pattern removes each <...> run separately, and '.' skips line breaks, so
            // tags split across lines stay.
            return System.Text.RegularExpressions.Regex.Replace(input, "<.*?>", string.Empty);
        }
    }
}
