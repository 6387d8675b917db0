/*
 * Flattens one published organization for integration searches: id and version, type and parent
 * each as an id beside a name, and its dates.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Integrations
{
    /// <summary>
    /// A published organization, with names in the requested language.
    /// </summary>
    public class SearchOrganizationResultModel
    {
        /// <summary>
        /// With OrganizationVersion, the key of the returned organization.
        /// </summary>
        public int OrganizationId { get; set; }
        public int OrganizationVersion { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Abbreviation { get; set; }
        public string Nipc { get; set; }
        public int? OrganizationTypeId { get; set; }
        public string OrganizationType { get; set; }
        /// <summary>
        /// ParentId and ParentVersion are nullable, unlike OrganizationId and OrganizationVersion.
        /// </summary>
        public int? ParentId { get; set; }
        public int? ParentVersion { get; set; }
        public string Parent { get; set; }
        public bool? Public { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? ApprovedDate { get; set; }
    }
}
