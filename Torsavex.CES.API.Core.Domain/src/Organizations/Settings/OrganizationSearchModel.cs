namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    /// <summary>
    /// Search filters for organizations; filters left null are not applied.
    /// </summary>
    public class OrganizationSearchModel : BaseSearch
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Abreviation { get; set; }
        public List<int?> OrganizationTypeIds { get; set; }
        public IdVersion ParentOrganization { get; set; }
        public List<int> RecordStateTypeIds { get; set; }
        public bool? Active { get; set; } = true;
    }
}
