/*
 * Login request carrying username, password and a reCAPTCHA token, plus a server-side user object
 * whose presence lifts the credential requirements through IsValid.
 */
#nullable disable
using Torsavex.CES.API.Core.Domain.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Torsavex.CES.API.Core.Domain.Models.Account
{
    public class LoginModel
    {
        [RequiredIf("IsValid", false, AllowEmptyStrings = false)]
        public string Username { get; set; }
        [RequiredIf("IsValid", false, AllowEmptyStrings = false)]
        public string Password { get; set; }
        [RequiredIf("IsValid", false, AllowEmptyStrings = false)]
        public string RecaptchaToken { get; set; }
        /// <summary>
        /// True only when GraUserInfo is set. Otherwise it is false, so
        /// all three fields become required.
        /// </summary>
        public bool IsValid => GraUserInfo != null;

        /// <summary>
        /// System.Text.Json neither reads nor writes this property, so a freshly deserialized
        /// request always has it null and IsValid false until code sets it.
        /// </summary>
        [JsonIgnore]
        public GraUser GraUserInfo { get; set; }

        public class GraUser
        {
            public string GivenName { get; set; }
            public string DisplayName { get; set; }
        }
    }
}
