/*
 * Maps a row of Check_Lists that belongs to exactly one object type and carries a name, an Order
 * value and its language-specific texts.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities;
using Torsavex.CES.API.Core.Data.Entities.Objects;

namespace Torsavex.CES.API.Core.Data.Entities.CheckLists;

[Table("Check_Lists")]
public class CheckList : EntityBase
{
    [Key]
    [Column("PK_Check_List_Id")]
    public int PkCheckListId { get; set; }

    /// <summary>
    /// Non-nullable, so every checklist must reference an object type.
    /// </summary>
    [Column("FK_Object_Type_Id")]
    public int FkObjectTypeId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public int Order { get; set; }

    [ForeignKey("FkObjectTypeId")]
    [InverseProperty("CheckLists")]
    public virtual ObjectType FkObjectType { get; set; } = null!;

    [InverseProperty("FkCheckList")]
    public virtual ICollection<CheckListText> CheckListTexts { get; set; } = new HashSet<CheckListText>();
}
