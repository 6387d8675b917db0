namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// A profile of the signed-in user as kept in the session cache: its permissions and the
    /// organizations of the tree below its organization.
    /// </summary>
    public class ProfileModel
    {
        public int Id { get; set; }
        public int? OrganizationId { get; set; }
        public IEnumerable<int> Permissions { get; set; }
        public IEnumerable<int> TreeOrganizations { get; set; }
    }
}
