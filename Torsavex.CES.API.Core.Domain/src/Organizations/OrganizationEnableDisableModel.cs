/*
 * Enables or disables an organization version. Enabled is a bool? under Required, so an omitted
 * flag fails validation instead of silently meaning false.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations
{
    public class OrganizationEnableDisableModel : UserRequester
    {
        [Required]
        public int? OrganizationId { get; set; }

        [Required]
        public int? OrganizationVersion { get; set; }

        [Required]
        public bool? Enabled { get; set; }
    }
}
