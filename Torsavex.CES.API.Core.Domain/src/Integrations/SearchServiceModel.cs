namespace Torsavex.CES.API.Core.Domain.Models.Integrations
{
    /// <summary>
    /// Search of published services by other systems; Id takes precedence over Code and OrganizationId over OrganizationCode.
    /// </summary>
    public class SearchServiceModel
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SortBy { get; set; }
        public string Lang { get; set; }
        public int? Id { get; set; }
        public string Code { get; set; }
        public int? OrganizationId { get; set; }
        public string OrganizationCode { get; set; }
    }
}
