namespace Torsavex.CES.API.Core.Domain.Models.Users
{
    /// <summary>
    /// Request of one user.
    /// </summary>
    public class UserGetModel : UserRequester
    {
        public int? UserId { get; set; }
    }
}
