namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    /// <summary>
    /// Search filters for organizations; Ids, when given, limits the search to those organizations.
    /// </summary>
    public class OrganizationSearchModel : BaseSearch
    {
        public List<int?> Ids { get; set; }
    }
}
