using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Users
{
    /// <summary>
    /// Request to change the signed-in user's password; both passwords come RSA-encrypted.
    /// </summary>
    public class UserChangePasswordModel : UserRequester
    {
        [Required]
        public string OldPassword { get; set; }
        [Required]
        public string NewPassword { get; set; }
    }
}
