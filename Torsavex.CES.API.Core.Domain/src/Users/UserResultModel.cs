/*
 * Plain result shape for one user. UserCreateModel and UserUpdateModel reuse its nested Profile
 * type for the profiles they send, so requests and results describe profiles the same way.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Users
{
    /// <summary>
    /// A user with its profiles.
    /// </summary>
    public class UserResultModel
    {
        public int UserId { get; set; }
        public string Username { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string Language { get; set; }
        public DateTime? LastLogin { get; set; }
        public bool IsGraUser { get; set; }
        public bool Blocked { get; set; }
        public bool NotificationEmail { get; set; }
        public bool NotificationSystem { get; set; }
        public bool Active { get; set; }
        public bool Deleted { get; set; }
        public IEnumerable<Profile> Profiles { get; set; }

        /// <summary>
        /// A profile of the user, in one organization.
        /// </summary>
        public class Profile
        {
            /// <summary>
            /// Each entry pairs one profile with one organization, so a user holding the same
            /// profile in two organizations needs two entries.
            /// </summary>
            public int ProfileId { get; set; }
            public int OrganizationId { get; set; }
        }
    }
}
