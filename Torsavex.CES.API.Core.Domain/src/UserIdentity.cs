/*
 * Plain holder of the signed-in user's details, attached to every UserRequester-based request
 * model through its UserIdentity property; it validates and looks up nothing itself.
 */
namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// The signed-in user, read from the token claims.
    /// </summary>
    public class UserIdentity
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string Language { get; set; }
        public IEnumerable<ProfileModel> Profiles { get; set; }
        public string RemoteIpAddress { get; set; }
    }
}
