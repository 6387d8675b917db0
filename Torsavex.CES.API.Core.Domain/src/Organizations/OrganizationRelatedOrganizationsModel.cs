/*
 * Links one organization to another. OrganizationId is an IdVersion rather than an int, and it is
 * Required together with the relation type id; the two name strings carry no validation.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations
{
    public class OrganizationRelatedOrganizationsModel
    {
        [Required]
        public IdVersion OrganizationId { get; set; }

        public string OrganizationName { get; set; }

        [Required]
        public int? OrganizationRelatedTypeId { get; set; }

        public string OrganizationRelatedTypeName { get; set; }
    }
}
