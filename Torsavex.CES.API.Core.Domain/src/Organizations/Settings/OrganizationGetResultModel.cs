/*
 * Full read view of one organization version: its identity and approved version, hierarchy,
 * classification flags, texts, address, contacts, related organizations, audit fields and refusal
 * details. OrganizationId, OrganizationVersion and CreatedDate are non-nullable, so they always
 * hold a value. Most other scalars are nullable, so absent data reads as null. ChangeLog is the
 * only member with an attribute.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.Contacts;
using System;
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    public class OrganizationGetResultModel
    {
        public int OrganizationId { get; set; }

        public int OrganizationVersion { get; set; }

        /// <summary>
        /// This is nullable, unlike OrganizationVersion, so it can be absent while the version
        /// itself is always set.
        /// </summary>
        public int? OrganizationApprovedVersion { get; set; }

        public string Code { get; set; }

        public int? OrganizationTypeId { get; set; }

        public int? RecordStateTypeId { get; set; }

        public IdVersion ParentOrganization { get; set; }

        public string Nipc { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public int? GroupName { get; set; }

        public int? EconomicActivityId { get; set; }

        public bool? CanHavePointsOfCare { get; set; }

        public bool? CanHaveServices { get; set; }

        public int? DivisionTypeId { get; set; }

        public int? DivisionId { get; set; }

        public bool? National { get; set; }

        /// <summary>
        /// This is a bool? here but a plain bool in the update model. A read can therefore report
        /// null, while an update cannot send it.
        /// </summary>
        public bool? OrganizationActive { get; set; }

        public string Generic1 { get; set; }

        public string Generic2 { get; set; }

        public string Generic3 { get; set; }

        public AttachmentModel Icon { get; set; }

        public IEnumerable<OrganizationTextsModel> Texts { get; set; }

        public AddressModel Address { get; set; }

        public IEnumerable<OrganizationExternalSystemsModel> ExternalSystems { get; set; }

        public IEnumerable<ContactModel> Contacts { get; set; }

        public IEnumerable<OrganizationRelatedOrganizationsModel> OrganizationRelated { get; set; }

        /// <summary>
        /// Nullable, so an unset value reads null and stays distinct from false.
        /// </summary>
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
        /// CompareIgnore sets ChangeLog apart from every other member. As an IList of strings, its
        /// entries keep their order and can be read by index.
        /// </summary>
        [CompareIgnore]
        public IList<String> ChangeLog { get; set; }

        public int? TreeOrder { get; set; }
    }
}
