namespace Torsavex.CES.API.Core.Domain.Models.Users
{
    /// <summary>
    /// Request of a new password for a user, sent by mail.
    /// </summary>
    public class UserGenerateNewPasswordModel : UserRequester
    {
        public int? UserId { get; set; }
    }
}
