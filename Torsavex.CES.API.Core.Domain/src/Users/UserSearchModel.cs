/*
 * User search criteria, added on top of whatever BaseSearch carries. The id lists let one search
 * name several users or profiles at once, and the bool? flags make each yes/no filter
 * three-valued.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Users
{
    /// <summary>
    /// Search filters for users; filters left null are not applied.
    /// </summary>
    public class UserSearchModel : BaseSearch
    {
        public IEnumerable<int> UserIds { get; set; }
        public IEnumerable<int> ProfileIds { get; set; }
        public string Username { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public bool? IsGraUser { get; set; }
        public bool? Blocked { get; set; }
        public bool? Active { get; set; }
        public bool? Deleted { get; set; }
    }
}
