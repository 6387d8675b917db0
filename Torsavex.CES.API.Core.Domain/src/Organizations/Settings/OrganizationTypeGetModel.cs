using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    /// <summary>
    /// Request of one organization type.
    /// </summary>
    public class OrganizationTypeGetModel : UserRequester
    {
        [Required]
        public int? OrganizationTypeId { get; set; }
    }
}
