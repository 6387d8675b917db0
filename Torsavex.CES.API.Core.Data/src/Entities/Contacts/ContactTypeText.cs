/*
 * Maps a row of Contact_Type_Texts: a name and description for one contact type, in a language
 * code of at most two characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Contacts;

[Table("Contact_Type_Texts")]
public class ContactTypeText
{
    [Key]
    [Column("PK_Contact_Type_Text_Id")]
    public int PkContactTypeTextId { get; set; }

    [Column("FK_Contact_Type_Id")]
    public int FkContactTypeId { get; set; }

    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// Initialized with null! because EF sets it when loading; it stays null on a new instance
    /// until assigned.
    /// </summary>
    [ForeignKey("FkContactTypeId")]
    [InverseProperty("ContactTypeTexts")]
    public virtual ContactType FkContactType { get; set; } = null!;
}
