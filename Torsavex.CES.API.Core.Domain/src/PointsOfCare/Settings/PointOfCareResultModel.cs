/*
 * List row for a point of care. It holds the id, version and approved version, code, name and
 * abbreviation. Channel type, record state and organization each appear as ids beside a display
 * string. Active is a plain bool.
 */
namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare.Settings
{
    public class PointOfCareResultModel
    {
        public int PointOfCareId { get; set; }

        public int PointOfCareVersion { get; set; }

        public int? PointOfCareApprovedVersion { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Abreviation { get; set; }

        public int? ChannelTypeId { get; set; }

        public string ChannelType { get; set; }

        public int? RecordStateTypeId { get; set; }

        public string RecordStateType { get; set; }

        public int? OrganizationId { get; set; }

        public int? OrganizationVersion { get; set; }

        public string Organization { get; set; }

        public bool Active { get; set; }
    }
}
