using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Data.Entities.Documents;

/// <summary>
/// Links a document version to a service version, each with its own record state.
/// </summary>
[Table("Documents_Services")]
public class DocumentsService
{
    [Key]
    [Column("FK_Document_Id")]
    public int FkDocumentId { get; set; }

    [Key]
    [Column("FK_Document_Version")]
    public int FkDocumentVersion { get; set; }

    [Key]
    [Column("FK_Service_Parent_Id")]
    public int FkServiceParentId { get; set; }

    [Key]
    [Column("FK_Service_Parent_Version")]
    public int FkServiceParentVersion { get; set; }

    public string? Observations { get; set; }

    [Column("FK_Record_State_Type_Id")]
    public int FkRecordStateTypeId { get; set; }

    [Column("FK_Parent_Record_State_Type_Id")]
    public int FkParentRecordStateTypeId { get; set; }

    [Column("Created_Date", TypeName = "datetime")]
    public DateTime CreatedDate { get; set; }

    [Column("Approved_Date", TypeName = "datetime")]
    public DateTime? ApprovedDate { get; set; }

    [Column("Obsoleted_Date", TypeName = "datetime")]
    public DateTime? ObsoletedDate { get; set; }

    /// <summary>
    /// The user who approved the link, set with ApprovedDate.
    /// </summary>
    [Column("FK_Approved_By")]
    public int? ApprovedBy { get; set; }

    [ForeignKey("FkDocumentId,FkDocumentVersion")]
    [InverseProperty("DocumentsServices")]
    public virtual Document FkDocument { get; set; } = null!;

    [ForeignKey("FkServiceParentId,FkServiceParentVersion")]
    [InverseProperty("DocumentsServices")]
    public virtual Service FkServiceParent { get; set; } = null!;

    /// <summary>
    /// The user who made the link obsolete, set with ObsoletedDate.
    /// </summary>
    [Column("FK_Obsoleted_By")]
    public int? ObsoletedBy { get; set; }
}
