/*
 * Association row that joins a point-of-care version to a service version. It carries the
 * service's code, names, type, owning organization and record state, plus the point of care's
 * record state. The ids, versions and External are non-nullable, while the lookup ids are
 * nullable. It derives from UserRequester, so it also carries that type's members.
 */
using Torsavex.CES.API.Core.Domain.Models;

namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare.PointOfCareAssociation
{
    public class PointOfCareAssociationResultModel : UserRequester
    {
        public int PointOfCareId { get; set; }

        public int PointOfCareVersion { get; set; }

        public int ServiceId { get; set; }

        public int ServiceVersion { get; set; }

        public bool External { get; set; }

        public string ServiceCode { get; set; }

        public string ServiceName { get; set; }

        public string ServiceAbreviation { get; set; }

        public string ServiceType { get; set; }

        public int? ServiceTypeId { get; set; }

        public string ServiceOrganization { get; set; }

        public int? ServiceOrganizationId { get; set; }

        public int? ServiceOrganizationVersion { get; set; }

        public int? ServiceRecordStateTypeId { get; set; }

        public string ServiceRecordStateType { get; set; }

        public int? PointOfCareRecordStateTypeId { get; set; }

        public string PointOfCareRecordStateType { get; set; }
    }
}
