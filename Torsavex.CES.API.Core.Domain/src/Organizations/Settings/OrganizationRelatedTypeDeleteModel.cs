/*
 * Names the relation type to delete. The nullable id is Required, so omitting it fails validation.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    public class OrganizationRelatedTypeDeleteModel : UserRequester
    {
        [Required]
        public int? OrganizationRelatedTypeId { get; set; }
    }
}
