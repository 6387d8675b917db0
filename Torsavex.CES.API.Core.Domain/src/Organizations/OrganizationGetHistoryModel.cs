/*
 * Asks for an organization's history. Only OrganizationId is Required, so OrganizationVersion may
 * be omitted and stay null.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations
{
    public class OrganizationGetHistoryModel : UserRequester
    {
        [Required]
        public int? OrganizationId { get; set; }

        public int? OrganizationVersion { get; set; }
    }
}
