/*
 * Maps the Document_Refusal table. Each row hangs off one document version and has required links
 * to that version, to a refusal type and to the refusing user.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.RefusalTypes;
using Torsavex.CES.API.Core.Data.Entities.Users;

namespace Torsavex.CES.API.Core.Data.Entities.Documents;

/// <summary>
/// One refusal of one version of a document, recording its type, who refused it and when.
/// </summary>
[Table("Document_Refusal")]
public class DocumentRefusal
{
    /// <summary>
    /// A surrogate key, so one document version can collect any number of refusals.
    /// </summary>
    [Key]
    [Column("PK_Document_Refusal_Id")]
    public int PkDocumentRefusalId { get; set; }

    /// <summary>
    /// Together with FkDocumentVersion this forms the two-part foreign key. Both parts are
    /// non-nullable, so every refusal must name an existing document version.
    /// </summary>
    [Column("FK_Document_Id")]
    public int FkDocumentId { get; set; }

    [Column("FK_Document_Version")]
    public int FkDocumentVersion { get; set; }

    [Column("FK_Refusal_Type_Id")]
    public int FkRefusalTypeId { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// Mapped to a datetime column. A DateTime holds no offset, so writers and readers must agree
    /// on whether the value is local time or UTC.
    /// </summary>
    [Column("Refusal_Date", TypeName = "datetime")]
    public DateTime RefusalDate { get; set; }

    /// <summary>
    /// The refusing user's id. FkRefusalByNavigation resolves it to a User.
    /// </summary>
    [Column("FK_Refusal_By")]
    public int FkRefusalBy { get; set; }

    [ForeignKey("FkDocumentId,FkDocumentVersion")]
    [InverseProperty("DocumentRefusals")]
    public virtual Document FkDocument { get; set; } = null!;

    [ForeignKey("FkRefusalBy")]
    [InverseProperty("DocumentRefusals")]
    public virtual User FkRefusalByNavigation { get; set; } = null!;

    [ForeignKey("FkRefusalTypeId")]
    [InverseProperty("DocumentRefusals")]
    public virtual RefusalType FkRefusalType { get; set; } = null!;
}
