/*
 * Maps a row of Contact_Scopes: a named scope with its language-specific texts and every contact
 * that references it through FkContactScopeId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities;

namespace Torsavex.CES.API.Core.Data.Entities.Contacts;

[Table("Contact_Scopes")]
public class ContactScope : EntityBase
{
    [Key]
    [Column("PK_Contact_Scope_Id")]
    public int PkContactScopeId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    [InverseProperty("FkContactScope")]
    public virtual ICollection<ContactScopeText> ContactScopeTexts { get; set; } = new HashSet<ContactScopeText>();

    /// <summary>
    /// Sets both collections, so a new instance can take texts and contacts without a null check.
    /// </summary>
    public ContactScope() {
        ContactScopeTexts = new HashSet<ContactScopeText>();
        Contacts = new HashSet<Contact>();
    }

    [InverseProperty("FkContactScope")]
    public virtual ICollection<Contact> Contacts { get; set; } = new HashSet<Contact>();
}
