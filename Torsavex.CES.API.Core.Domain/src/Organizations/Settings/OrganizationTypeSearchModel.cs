namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    /// <summary>
    /// Search filters for organization types; filters left null are not applied.
    /// </summary>
    public class OrganizationTypeSearchModel : BaseSearch
    {
        public IEnumerable<int> OrganizationTypeIds { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int? OrganizationLevel { get; set; }
        public int? ParentOrganizationTypeId { get; set; }
    }
}
