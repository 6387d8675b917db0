/*
 * Maps the Documents table, where each row is one version of a document. A version can hang under
 * an organization version, a service version or a parent document version through nullable id and
 * version pairs. It also carries references to an attachment, a legislation, a type and a record
 * state, plus three navigations to User. The child rows all point back at the id and version pair,
 * so they belong to one version and not to the document as a whole. These are the texts, refusals,
 * external-system links and the link tables to organizations, services and other documents.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Entities.Legislations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Entities.Services;
using Torsavex.CES.API.Core.Data.Entities.Users;

namespace Torsavex.CES.API.Core.Data.Entities.Documents;

/// <summary>
/// One row per version of a document, keyed by id and version like the other versioned objects.
/// </summary>
[Table("Documents")]
public class Document : ObjectBase
{
    /// <summary>
    /// Together with PkDocumentVersion this forms the key. EF Core only accepts that through the
    /// HasKey call in Context.OnModelCreating, which puts the id first and the version second.
    /// </summary>
    [Key]
    [Column("PK_Document_Id")]
    public int PkDocumentId { get; set; }

    [Key]
    [Column("PK_Document_Version")]
    public int PkDocumentVersion { get; set; }

    /// <summary>
    /// Initialized to true, so a newly built document is active unless the caller sets it to false.
    /// </summary>
    [Column("Document_Active")]
    public bool DocumentActive { get; set; } = true;

    [Column("FK_Document_Type_Id")]
    public int? FkDocumentTypeId { get; set; }

    [Column("FK_Attachment_Id")]
    public int? FkAttachmentId { get; set; }

    [Column("FK_Legislation_Id")]
    public int? FkLegislationId { get; set; }

    /// <summary>
    /// This property and FkOrganizationParentVersion make up one composite foreign key. EF Core
    /// treats the parent as absent when either part is null, so both must be set to link a parent.
    /// </summary>
    [Column("Fk_Organization_Parent_Id")]
    public int? FkOrganizationParentId { get; set; }

    [Column("Fk_Organization_Parent_Version")]
    public int? FkOrganizationParentVersion { get; set; }

    /// <summary>
    /// The parent document uses the same pairing. A document with no parent leaves both values
    /// null.
    /// </summary>
    [Column("Fk_Document_Parent_Id")]
    public int? FkDocumentParentId { get; set; }

    [Column("Fk_Document_Parent_Version")]
    public int? FkDocumentParentVersion { get; set; }

    [Column("Fk_Service_Parent_Id")]
    public int? FkServiceParentId { get; set; }

    [Column("Fk_Service_Parent_Version")]
    public int? FkServiceParentVersion { get; set; }

    [Column("Import_Id")]
    public int? ImportId { get; set; }

    /// <summary>
    /// Document has three separate relationships to User. Each names its own inverse collection on
    /// User, so EF Core can tell approver, creator and updater apart.
    /// </summary>
    [ForeignKey("FkApprovedBy")]
    [InverseProperty("DocumentFkApprovedByNavigations")]
    public virtual User FkApprovedByNavigation { get; set; }

    [ForeignKey("FkCreatedBy")]
    [InverseProperty("DocumentFkCreatedByNavigations")]
    public virtual User FkCreatedByNavigation { get; set; }

    [ForeignKey("FkUpdatedBy")]
    [InverseProperty("DocumentFkUpdatedByNavigations")]
    public virtual User FkUpdatedByNavigation { get; set; }

    [ForeignKey("FkAttachmentId")]
    [InverseProperty("Documents")]
    public virtual Attachment FkAttachment { get; set; }

    [ForeignKey("FkDocumentTypeId")]
    [InverseProperty("Documents")]
    public virtual DocumentType FkDocumentType { get; set; }

    [ForeignKey("FkLegislationId")]
    [InverseProperty("Documents")]
    public virtual Legislation FkLegislation { get; set; }

    [ForeignKey("FkRecordStateTypeId")]
    [InverseProperty("Documents")]
    public virtual RecordStateType FkRecordStateType { get; set; }

    /// <summary>
    /// The comma-separated ForeignKey string lists the dependent properties in the same
    /// id-then-version order as the key of Organization.
    /// </summary>
    [ForeignKey("FkOrganizationParentId,FkOrganizationParentVersion")]
    [InverseProperty("Documents")]
    public virtual Organization FkOrganizationParent { get; set; }

    [ForeignKey("FkServiceParentId,FkServiceParentVersion")]
    [InverseProperty("Documents")]
    public virtual Service FkServiceParent { get; set; }

    /// <summary>
    /// Self-reference to one version of the parent document.
    /// </summary>
    [ForeignKey("FkDocumentParentId,FkDocumentParentVersion")]
    [InverseProperty("InverseFkDocumentParent")]
    public virtual Document FkDocumentParent { get; set; }

    /// <summary>
    /// Holds the versions whose FkDocumentParent points at this one. This comes from the parent
    /// columns on Document itself, not from DocumentsDocument link rows.
    /// </summary>
    [InverseProperty("FkDocumentParent")]
    public virtual ICollection<Document> InverseFkDocumentParent { get; set; } = new HashSet<Document>();

    /// <summary>
    /// Texts are tied to this exact version, so versions do not share texts.
    /// </summary>
    [InverseProperty("FkDocument")]
    public virtual ICollection<DocumentText> DocumentTexts { get; set; } = new HashSet<DocumentText>();

    [InverseProperty("FkDocument")]
    public virtual ICollection<DocumentRefusal> DocumentRefusals { get; set; } = new HashSet<DocumentRefusal>();

    [InverseProperty("FkDocument")]
    public virtual ICollection<DocumentExternalSystem> DocumentExternalSystems { get; set; } = new HashSet<DocumentExternalSystem>();

    [InverseProperty("FkDocument")]
    public virtual ICollection<DocumentsOrganization> DocumentsOrganizations { get; set; } = new HashSet<DocumentsOrganization>();

    [InverseProperty("FkDocument")]
    public virtual ICollection<DocumentsService> DocumentsServices { get; set; } = new HashSet<DocumentsService>();

    /// <summary>
    /// DocumentsDocument points at Document twice: rows where this version is the child, and rows
    /// where it is the parent.
    /// </summary>
    [InverseProperty("FkDocument")]
    public virtual ICollection<DocumentsDocument> DocumentsDocumentFkDocuments { get; set; } = new HashSet<DocumentsDocument>();

    [InverseProperty("FkDocumentParent")]
    public virtual ICollection<DocumentsDocument> DocumentsDocumentFkDocumentParents { get; set; } = new HashSet<DocumentsDocument>();
}
