/*
 * Fetches one relation type by id. Required on the nullable id rejects a request that omits it.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    public class OrganizationRelatedTypeGetModel : UserRequester
    {
        [Required]
        public int? OrganizationRelatedTypeId { get; set; }
    }
}
