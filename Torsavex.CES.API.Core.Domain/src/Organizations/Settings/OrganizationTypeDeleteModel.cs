using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    /// <summary>
    /// Request to delete an organization type.
    /// </summary>
    public class OrganizationTypeDeleteModel : UserRequester
    {
        [Required]
        public int? OrganizationTypeId { get; set; }
    }
}
