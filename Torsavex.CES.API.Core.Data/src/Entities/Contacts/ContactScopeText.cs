/*
 * Maps a row of Contact_Scope_Texts: a name and description for one contact scope in the language
 * held by Language, which is capped at two characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Contacts;

[Table("Contact_Scope_Texts")]
public class ContactScopeText
{
    [Key]
    [Column("PK_Contact_Scope_Text_Id")]
    public int PkContactScopeTextId { get; set; }

    /// <summary>
    /// Non-nullable, so every text row must name a scope.
    /// </summary>
    [Column("FK_Contact_Scope_Id")]
    public int FkContactScopeId { get; set; }

    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    [ForeignKey("FkContactScopeId")]
    [InverseProperty("ContactScopeTexts")]
    public virtual ContactScope FkContactScope { get; set; } = null!;
}
