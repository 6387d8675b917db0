/*
 * Generates random passwords that meet PasswordOptions, with defaults of length 8, 4 distinct
 * characters and all classes required. One character from each required class is inserted first.
 * Characters from randomly chosen classes are then inserted at random positions until the length
 * and uniqueness rules hold. RandomNumberGenerator supplies every choice.
 */
using System.Security.Cryptography;
using Microsoft.AspNetCore.Identity;

namespace Torsavex.CES.API.Core.Domain.Extensions
{
    public static class PasswordExtensions
    {
        public static string GenerateRandomPassword(PasswordOptions opts = null)
        {
            if (opts == null) opts = new PasswordOptions()
            {
                RequiredLength = 8,
                RequiredUniqueChars = 4,
                RequireDigit = true,
                RequireLowercase = true,
                RequireNonAlphanumeric = true,
                RequireUppercase = true
            };

            string[] randomChars = new[] {
                "ABCDEFGHJKLMNOPQRSTUVWXYZ",    // uppercase 
                "abcdefghijkmnopqrstuvwxyz",    // lowercase
                "0123456789",                   // digits
                "!@$?_-"                        // non-alphanumeric
            };
            List<char> chars = new List<char>();

            // The exclusive upper bound means insertion lands before an existing character, never
            // at the end. On an empty list, NextInt returns 0.
            if (opts.RequireUppercase)
                chars.Insert(NextInt(0, chars.Count),
                    randomChars[0][NextInt(0, randomChars[0].Length)]);

            if (opts.RequireLowercase)
                chars.Insert(NextInt(0, chars.Count),
                    randomChars[1][NextInt(0, randomChars[1].Length)]);

            if (opts.RequireDigit)
                chars.Insert(NextInt(0, chars.Count),
                    randomChars[2][NextInt(0, randomChars[2].Length)]);

            if (opts.RequireNonAlphanumeric)
                chars.Insert(NextInt(0, chars.Count),
                    randomChars[3][NextInt(0, randomChars[3].Length)]);

            // The loop continues while either rule is unmet, so output can exceed RequiredLength.
            // With the defaults, 4 seeded characters plus at least 4 more give length 8, and more
            // are added if fewer than 4 are distinct.
            for (int i = chars.Count; i < opts.RequiredLength
                || chars.Distinct().Count() < opts.RequiredUniqueChars; i++)
            {
                string rcs = randomChars[NextInt(0, randomChars.Length)];
                chars.Insert(NextInt(0, chars.Count),
                    rcs[NextInt(0, rcs.Length)]);
            }

            return new string(chars.ToArray());
        }

        /// <summary>
        /// GetInt32 excludes maxValue and throws when min equals max, so an empty range returns
        /// minValue instead.
        /// </summary>
        private static int NextInt(int minValue, int maxValue)
        {
            return maxValue <= minValue ? minValue : RandomNumberGenerator.GetInt32(minValue, maxValue);
        }
    }
}
