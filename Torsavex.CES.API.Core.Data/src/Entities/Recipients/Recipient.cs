/*
 * Maps the Recipients table. Each recipient is optionally tied to one service version and one
 * recipient type, and requirements point back at it through their FkRecipient.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Requirements;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Data.Entities.Recipients;

/// <summary>
/// A recipient of one service version, of a given recipient type.
/// </summary>
[Table("Recipients")]
public class Recipient : EntityBase
{
    [Key]
    [Column("PK_Recipient_Id")]
    public int PkRecipientId { get; set; }

    /// <summary>
    /// FkServiceId and FkServiceVersion form one two-part foreign key. EF Core treats the service
    /// as absent when either part is null.
    /// </summary>
    [Column("FK_Service_Id")]
    public int? FkServiceId { get; set; }

    [Column("FK_Service_Version")]
    public int? FkServiceVersion { get; set; }

    [Column("FK_Recipient_Type_Id")]
    public int? FkRecipientTypeId { get; set; }

    [StringLength(64)]
    public string? Code { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// A nullable bool, so it has three states: true, false or not set.
    /// </summary>
    [Column("Information_Level")]
    public bool? InformationLevel { get; set; }

    /// <summary>
    /// The key columns match the id and version order of the Service key.
    /// </summary>
    [ForeignKey("FkServiceId,FkServiceVersion")]
    [InverseProperty("Recipients")]
    public virtual Service FkService { get; set; }

    [ForeignKey("FkRecipientTypeId")]
    [InverseProperty("Recipients")]
    public virtual RecipientType FkRecipientType { get; set; }

    /// <summary>
    /// Requirements whose FkRecipient navigation points at this recipient.
    /// </summary>
    [InverseProperty("FkRecipient")]
    public virtual ICollection<Requirement> Requirements { get; set; } = new HashSet<Requirement>();
}
