using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Users
{
    /// <summary>
    /// A new user and the profiles it takes, each in an organization.
    /// </summary>
    public class UserCreateModel : UserRequester
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        [Required]
        public string Email { get; set; }
        public string Language { get; set; }
        public bool Active { get; set; }
        public bool NotificationEmail { get; set; }
        public bool NotificationSystem { get; set; }
        public bool IsGraUser { get; set; }
        public string Password { get; set; }
        public IEnumerable<UserResultModel.Profile> Profiles { get; set; }
    }
}
