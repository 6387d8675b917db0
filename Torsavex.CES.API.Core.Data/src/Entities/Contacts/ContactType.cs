/*
 * Maps a row of Contact_Types: a named type with its language-specific texts and every contact
 * that references it through FkContactTypeId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities;

namespace Torsavex.CES.API.Core.Data.Entities.Contacts;

[Table("Contact_Types")]
public class ContactType : EntityBase
{
    [Key]
    [Column("PK_Contact_Type_Id")]
    public int PkContactTypeId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    [InverseProperty("FkContactType")]
    public virtual ICollection<ContactTypeText> ContactTypeTexts { get; set; } = new HashSet<ContactTypeText>();

    /// <summary>
    /// Sets both collections, so a freshly built type can take texts and contacts without a null
    /// check.
    /// </summary>
    public ContactType() {
        ContactTypeTexts = new HashSet<ContactTypeText>();
        Contacts = new HashSet<Contact>();
    }

    [InverseProperty("FkContactType")]
    public virtual ICollection<Contact> Contacts { get; set; } = new HashSet<Contact>();
}
