/*
 * Update request for an organization version. Only OrganizationId and OrganizationVersion are
 * Required; every other member carries no attribute. Most scalars are nullable, so an omitted
 * field arrives as null. The collections, such as Texts, ExternalSystems, Contacts and
 * OrganizationRelated, have no initializer and stay null when omitted.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.Contacts;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations
{
    public class OrganizationUpdateModel : UserRequester
    {
        [Required]
        public int? OrganizationId { get; set; }

        [Required]
        public int? OrganizationVersion { get; set; }

        public string Nipc { get; set; }

        public bool? OrganizationPublic { get; set; }

        public int? OrganizationTypeId { get; set; }

        public IdVersion ParentOrganization { get; set; }
                                             
        public int? EconomicActivityId { get; set; }
        
        public DateTime? StartDate { get; set; }
        
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Unlike the neighbouring flags, this is a plain bool. A request that omits it binds
        /// false, which cannot be told apart from an explicit false.
        /// </summary>
        public bool OrganizationActive { get; set; }

        /// <summary>
        /// GroupName is an int?, not a string, and has the same type in the organization get
        /// result.
        /// </summary>
        public int? GroupName { get; set; }

        public bool? CanHaveServices { get; set; }

        public bool? CanHavePointsOfCare { get; set; }

        public bool? National { get; set; }

        public int? DivisionTypeId { get; set; }

        public int? DivisionId { get; set; }

        public string Generic1 { get; set; }

        public string Generic2 { get; set; }

        public string Generic3 { get; set; }

        public AttachmentModel Icon { get; set; }

        public AddressModel Address { get; set; }

        public IEnumerable<OrganizationTextsModel> Texts { get; set; }

        public IEnumerable<OrganizationExternalSystemsModel> ExternalSystems { get; set; }

        public IEnumerable<ContactModel> Contacts { get; set; }

        public IEnumerable<OrganizationRelatedOrganizationsModel> OrganizationRelated { get; set; }

    }
}
