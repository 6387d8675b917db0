/*
 * Maps the Documents_Organizations link table between a document version and an organization
 * version. The four id and version columns form the composite key set in Context.OnModelCreating.
 * Each half of that key is also the foreign key to its own side. The row keeps its own record
 * state and its parent's, plus the creation, approval and obsolescence dates.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Organizations;

namespace Torsavex.CES.API.Core.Data.Entities.Documents;

/// <summary>
/// Links a document version to an organization version, each with its own record state.
/// </summary>
[Table("Documents_Organizations")]
public class DocumentsOrganization
{
    /// <summary>
    /// The document half of the key, paired with FkDocumentVersion.
    /// </summary>
    [Key]
    [Column("FK_Document_Id")]
    public int FkDocumentId { get; set; }

    [Key]
    [Column("FK_Document_Version")]
    public int FkDocumentVersion { get; set; }

    /// <summary>
    /// The organization half of the key, paired with FkOrganizationParentVersion.
    /// </summary>
    [Key]
    [Column("FK_Organization_Parent_Id")]
    public int FkOrganizationParentId { get; set; }

    [Key]
    [Column("FK_Organization_Parent_Version")]
    public int FkOrganizationParentVersion { get; set; }

    public string? Observations { get; set; }

    /// <summary>
    /// Own state and parent state are separate plain ids, with no RecordStateType navigation
    /// declared here.
    /// </summary>
    [Column("FK_Record_State_Type_Id")]
    public int FkRecordStateTypeId { get; set; }

    [Column("FK_Parent_Record_State_Type_Id")]
    public int FkParentRecordStateTypeId { get; set; }

    /// <summary>
    /// Only CreatedDate is required. The approval and obsolescence dates stay null until they are
    /// set.
    /// </summary>
    [Column("Created_Date", TypeName = "datetime")]
    public DateTime CreatedDate { get; set; }

    [Column("Approved_Date", TypeName = "datetime")]
    public DateTime? ApprovedDate { get; set; }

    [Column("Obsoleted_Date", TypeName = "datetime")]
    public DateTime? ObsoletedDate { get; set; }

    [ForeignKey("FkDocumentId,FkDocumentVersion")]
    [InverseProperty("DocumentsOrganizations")]
    public virtual Document FkDocument { get; set; } = null!;

    /// <summary>
    /// Organization has two ways to reach documents: DocumentsOrganizations for these link rows,
    /// and Documents for the parent columns on Document itself.
    /// </summary>
    [ForeignKey("FkOrganizationParentId,FkOrganizationParentVersion")]
    [InverseProperty("DocumentsOrganizations")]
    public virtual Organization FkOrganizationParent { get; set; } = null!;
}
