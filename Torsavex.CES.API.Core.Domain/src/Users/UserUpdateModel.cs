/*
 * Request body for changing one user. Unlike the create model, the unblock and undelete flags are
 * bool?, so a caller can leave them out.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Users
{
    /// <summary>
    /// Changes to a user; profiles given replace the user's profiles.
    /// </summary>
    public class UserUpdateModel : UserRequester
    {
        /// <summary>
        /// Nullable plus Required makes model validation reject a body that omits UserId, instead
        /// of binding it as 0.
        /// </summary>
        [Required]
        public int? UserId { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string Language { get; set; }
        public bool Active { get; set; }
        public bool NotificationEmail { get; set; }
        public bool NotificationSystem { get; set; }
        public bool? UnBlocked { get; set; }
        public bool? UnDeleted { get; set; }
        public IEnumerable<UserResultModel.Profile> Profiles { get; set; }
    }
}
