/*
 * Maps one row of Record_State_Type_Texts, a name and description in one language that belongs to
 * exactly one RecordStateType through FkRecordStateTypeId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;

/// <summary>
/// One translated name and description of a record state.
/// </summary>
[Table("Record_State_Type_Texts")]
public class RecordStateTypeText
{
    [Key]
    [Column("PK_Record_State_Type_Text_Id")]
    public int PkRecordStateTypeTextId { get; set; }

    [Column("FK_Record_State_Type_Id")]
    public int FkRecordStateTypeId { get; set; }

    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// ForeignKey pairs this navigation with FkRecordStateTypeId, and InverseProperty ties it to
    /// RecordStateType.RecordStateTypeTexts; null! only silences the compiler, so the value stays
    /// null until EF loads it.
    /// </summary>
    [ForeignKey("FkRecordStateTypeId")]
    [InverseProperty("RecordStateTypeTexts")]
    public virtual RecordStateType FkRecordStateType { get; set; } = null!;
}
