/*
 * Pairs an external system id with its name. Required rejects a null id, and a null, empty or
 * whitespace name.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations
{
    public class OrganizationExternalSystemsModel
    {
        [Required]
        public int? ExternalSystemId { get; set; }

        [Required]
        public string ExternalSystemName { get; set; }
    }
}
