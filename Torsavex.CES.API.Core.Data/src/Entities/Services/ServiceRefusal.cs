/*
 * Records a refusal of one service version: who refused it, when, which refusal type, and an
 * optional description. All three links are required because their key columns are not nullable.
 */
using Torsavex.CES.API.Core.Data.Entities.RefusalTypes;
using Torsavex.CES.API.Core.Data.Entities.Users;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Service_Refusal")]
public class ServiceRefusal
{
    [Key]
    [Column("PK_Service_Refusal_Id")]
    public int PkServiceRefusalId { get; set; }

    [Column("FK_Service_Id")]
    public int FkServiceId { get; set; }

    [Column("FK_Service_Version")]
    public int FkServiceVersion { get; set; }

    [Column("FK_Refusal_Type_Id")]
    public int FkRefusalTypeId { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// The value is stored in a "datetime" column. Because DateTime is not nullable, a value never
    /// assigned holds DateTime.MinValue, so it has to be set before saving.
    /// </summary>
    [Column("Refusal_Date", TypeName = "datetime")]
    public DateTime RefusalDate { get; set; }

    /// <summary>
    /// This is the id of the user who made the refusal. User's ServiceRefusals collection is the
    /// other side of FkRefusalByNavigation.
    /// </summary>
    [Column("FK_Refusal_By")]
    public int FkRefusalBy { get; set; }

    [ForeignKey("FkRefusalBy")]
    [InverseProperty("ServiceRefusals")]
    public virtual User FkRefusalByNavigation { get; set; } = null!;

    [ForeignKey("FkRefusalTypeId")]
    [InverseProperty("ServiceRefusals")]
    public virtual RefusalType FkRefusalType { get; set; } = null!;

    [ForeignKey("FkServiceId,FkServiceVersion")]
    [InverseProperty("ServiceRefusals")]
    public virtual Service FkService { get; set; } = null!;
}
