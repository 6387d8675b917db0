/*
 * Full read view of one point-of-care version: identity, dates, owning organization, address,
 * channel, contacts, external systems, texts, requirements, audit fields and refusal details.
 * PointOfCareId, PointOfCareVersion, RecordStateTypeId and CreatedDate are non-nullable, so they
 * always hold a value. Most other scalars are nullable.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Contacts;
using Torsavex.CES.API.Core.Domain.Models.Requirements;
using System;
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare.Settings
{
    public class PointOfCareGetResultModel
    {
        public int PointOfCareId { get; set; }

        public int PointOfCareVersion { get; set; }

        public int? PointOfCareApprovedVersion { get; set; }

        public string Code { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public IdVersion Organization { get; set; }

        public bool? PointOfCareActive { get; set; }

        /// <summary>
        /// This is non-nullable here, unlike the nullable RecordStateTypeId in the organization
        /// result, so an unset state reads 0.
        /// </summary>
        public int RecordStateTypeId { get; set; }

        public string Generic1 { get; set; }

        public string Generic2 { get; set; }

        public string Generic3 { get; set; }

        public AddressModel Address { get; set; }

        public ChannelModel Channel { get; set; }

        public IEnumerable<ContactModel> Contacts { get; set; }

        public IEnumerable<PointOfCareExternalSystemsModel> ExternalSystems { get; set; }

        public IEnumerable<PointOfCareTextsModel> Texts { get; set; }

        public IEnumerable<RequirementModel> Requirements { get; set; }

        public bool? HaveAlreadyDraft { get; set; }

        public DateTime CreatedDate { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? UpdatedDate { get; set; }

        public string UpdatedBy { get; set; }

        public DateTime? ApprovedDate { get; set; }

        public string ApprovedBy { get; set; }

        public int? RefusalType { get; set; }

        public string RefusalText { get; set; }
        /// <summary>
        /// ChangeLog is the only member here that carries CompareIgnore.
        /// </summary>
        [CompareIgnore]
        public IList<String> ChangeLog { get; set; }
    }
}
