#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Contacts
{
    /// <summary>
    /// One contact entry; the type and scope names are display text next to their ids.
    /// </summary>
    public class ContactModel
    {
        [Required]
        public int ContactTypeId { get; set; }
        public string ContactTypeName { get; set; }
        [Required]
        public int ContactScopeId { get; set; }
        public string ContactScopeName { get; set; }
        [Required]
        public string ContactValue { get; set; }
    }
}
