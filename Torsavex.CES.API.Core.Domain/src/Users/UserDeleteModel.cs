namespace Torsavex.CES.API.Core.Domain.Models.Users
{
    /// <summary>
    /// Request to delete a user.
    /// </summary>
    public class UserDeleteModel : UserRequester
    {
        public int? UserId { get; set; }
    }
}
