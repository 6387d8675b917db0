/*
 * Maps the Recipient_Types lookup table, which recipients reference through their optional
 * FkRecipientTypeId.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Recipients;

/// <summary>
/// Lookup of recipient kinds with translated texts.
/// </summary>
[Table("Recipient_Types")]
public class RecipientType : EntityBase
{
    [Key]
    [Column("PK_Recipient_Type_Id")]
    public int PkRecipientTypeId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    /// <summary>
    /// Per-language names and descriptions of the type, kept beside the single Name.
    /// </summary>
    [InverseProperty("FkRecipientType")]
    public virtual ICollection<RecipientTypeText> RecipientTypeTexts { get; set; } = new HashSet<RecipientTypeText>();

    /// <summary>
    /// Recipients of this type. A recipient with a null type appears in none of these collections.
    /// </summary>
    [InverseProperty("FkRecipientType")]
    public virtual ICollection<Recipient> Recipients { get; set; } = new HashSet<Recipient>();
}
