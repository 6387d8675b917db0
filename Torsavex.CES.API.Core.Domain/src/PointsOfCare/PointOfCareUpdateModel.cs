/*
 * Update request for a point-of-care version. Only PointOfCareId and PointOfCareVersion are
 * Required. Texts takes LanguageArray(false), and every other member has no attribute. The
 * collections have no initializer, so they stay null when omitted.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Contacts;
using Torsavex.CES.API.Core.Domain.Models.Requirements;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare
{
    public class PointOfCareUpdateModel : UserRequester
    {
        [Required]
        public int? PointOfCareId { get; set; }

        [Required]
        public int? PointOfCareVersion { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        /// <summary>
        /// A plain bool, so omitting it binds false rather than null.
        /// </summary>
        public bool PointOfCareActive { get; set; }

        public string Generic1 { get; set; }

        public string Generic2 { get; set; }

        public string Generic3 { get; set; }

        public IdVersion Organization { get; set; }

        /// <summary>
        /// A second IdVersion beside Organization. Neither of the two is required.
        /// </summary>
        public IdVersion OrganizationHost { get; set; }

        public AddressModel Address { get; set; }
        
        public ChannelModel Channel { get; set; }

        public IEnumerable<PointOfCareExternalSystemsModel> ExternalSystems { get; set; }

        public IEnumerable<ContactModel> Contacts { get; set; }

        public IEnumerable<RequirementModel> Requirements { get; set; }

        [LanguageArray(false)]
        public IEnumerable<PointOfCareTextsModel> Texts { get; set; }

    }
}
