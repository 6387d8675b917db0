/*
 * Maps the Documents_Documents link table between two document versions. All four id and version
 * columns form the key, which is set in Context.OnModelCreating. Both navigations target Document.
 * Their InverseProperty names tell EF Core which of Document's two collections each navigation
 * fills.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Documents;

/// <summary>
/// Links a document version to a parent document version, each with its own record state.
/// </summary>
[Table("Documents_Documents")]
public class DocumentsDocument
{
    /// <summary>
    /// The child half of the key and the child's foreign key at the same time.
    /// </summary>
    [Key]
    [Column("FK_Document_Id")]
    public int FkDocumentId { get; set; }

    [Key]
    [Column("FK_Document_Version")]
    public int FkDocumentVersion { get; set; }

    /// <summary>
    /// The parent half. It can differ from the direct parent columns on Document, because those
    /// columns and this table are separate relationships.
    /// </summary>
    [Key]
    [Column("FK_Document_Parent_Id")]
    public int FkDocumentParentId { get; set; }

    [Key]
    [Column("FK_Document_Parent_Version")]
    public int FkDocumentParentVersion { get; set; }

    public string? Observations { get; set; }

    /// <summary>
    /// The row's own state and the parent's state are stored separately as plain ids. No navigation
    /// to RecordStateType is declared for either.
    /// </summary>
    [Column("FK_Record_State_Type_Id")]
    public int FkRecordStateTypeId { get; set; }

    [Column("FK_Parent_Record_State_Type_Id")]
    public int FkParentRecordStateTypeId { get; set; }

    /// <summary>
    /// CreatedDate is required. ApprovedDate and ObsoletedDate are nullable, so a link row can
    /// exist with neither of them set.
    /// </summary>
    [Column("Created_Date", TypeName = "datetime")]
    public DateTime CreatedDate { get; set; }

    [Column("Approved_Date", TypeName = "datetime")]
    public DateTime? ApprovedDate { get; set; }

    [Column("Obsoleted_Date", TypeName = "datetime")]
    public DateTime? ObsoletedDate { get; set; }

    [ForeignKey("FkDocumentId,FkDocumentVersion")]
    [InverseProperty("DocumentsDocumentFkDocuments")]
    public virtual Document FkDocument { get; set; } = null!;

    [ForeignKey("FkDocumentParentId,FkDocumentParentVersion")]
    [InverseProperty("DocumentsDocumentFkDocumentParents")]
    public virtual Document FkDocumentParent { get; set; } = null!;
}
