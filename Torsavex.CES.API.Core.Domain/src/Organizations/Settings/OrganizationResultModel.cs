/*
 * Summary row of an organization for lists. It holds the id, version and approved version, code,
 * name and abbreviation. Type, record state and parent each appear as an id beside a display
 * string. Active is a plain bool, so it is never null.
 */
namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    public class OrganizationResultModel
    {
        public int OrganizationId { get; set; }

        public int OrganizationVersion { get; set; }

        public int? OrganizationApprovedVersion { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Abreviation { get; set; }

        public int? OrganizationTypeId { get; set; }

        public string OrganizationType { get; set; }

        public int? RecordStateTypeId { get; set; }

        public string RecordStateType { get; set; }

        public int? OrganizationParentId { get; set; }

        public int? OrganizationParentVersion { get; set; }

        public string OrganizationParent { get; set; }

        public bool Active { get; set; }
    }
}
