/*
 * Fetches one organization version. Both nullable identifiers are Required, so neither may be
 * omitted.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations
{
    public class OrganizationGetModel : UserRequester
    {
        [Required]
        public int? OrganizationId { get; set; }

        [Required]
        public int? OrganizationVersion { get; set; }
    }
}
