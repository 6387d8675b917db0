/*
 * Contact entry with a type, a scope and a value. Required alone never fails on a non-nullable
 * int, so Range from 1 is what rejects an absent id, which binds as 0.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Contacts
{
    public class ContactModel
    {
        [Required]
        [Range(1, int.MaxValue)]
        public int ContactTypeId { get; set; }
        public string ContactTypeName { get; set; }
        [Required]
        [Range(1, int.MaxValue)]
        public int ContactScopeId { get; set; }
        public string ContactScopeName { get; set; }
        [Required]
        public string ContactValue { get; set; }
    }
}
