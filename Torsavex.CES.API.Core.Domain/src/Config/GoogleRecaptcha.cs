/*
 * Reads the reCAPTCHA site key, secret key and verify URL from the GoogleRecaptcha section once at
 * construction. Only the URL has a fallback, so missing keys stay null.
 */
using Microsoft.Extensions.Configuration;

namespace Torsavex.CES.API.Core.Domain.Config
{
    public class GoogleRecaptcha
    {
        public GoogleRecaptcha(IConfiguration configuration)
        {
            SiteKey = configuration["GoogleRecaptcha:SiteKey"];
            SecretKey = configuration["GoogleRecaptcha:SecretKey"];
            VerifyUrl = configuration["GoogleRecaptcha:VerifyUrl"] ?? "https://www.google.com/recaptcha/api/siteverify";
        }

        public string SecretKey { get; set; }
        public string SiteKey { get; set; }
        public string VerifyUrl { get; set; }
    }
}
