namespace Torsavex.CES.API.Core.Domain.Models.Integrations
{
    /// <summary>
    /// Search of published organizations by other systems; filters left null are not applied.
    /// </summary>
    public class SearchOrganizationModel
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SortBy { get; set; }
        public string Lang { get; set; }
        public int? Id { get; set; }
    }
}
