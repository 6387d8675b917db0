/*
 * Maps a row of Check_List_Texts: for one checklist and one language of at most two characters, a
 * name, description, question and default answer.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace Torsavex.CES.API.Core.Data.Entities.CheckLists;

[Table("Check_List_Texts")]
public class CheckListText
{
    [Key]
    [Column("PK_Check_List_Text_Id")]
    public int PkCheckListTextId { get; set; }

    [Column("FK_Check_List_Id")]
    public int FkCheckListId { get; set; }

    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    public string? Question { get; set; }

    /// <summary>
    /// Has no StringLength, so its size is left to the provider's default for strings, as with
    /// Description and Question.
    /// </summary>
    [Column("Default_Answer")]
    public string? DefaultAnswer { get; set; }

    [ForeignKey("FkCheckListId")]
    [InverseProperty("CheckListTexts")]
    public virtual CheckList FkCheckList { get; set; } = null!;
}
