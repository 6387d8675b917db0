namespace Torsavex.CES.API.Core.Domain.Models.Users
{
    /// <summary>
    /// Request of one user by email.
    /// </summary>
    public class UserGetByEmailModel : UserRequester
    {
        public string Email { get; set; }
    }
}
