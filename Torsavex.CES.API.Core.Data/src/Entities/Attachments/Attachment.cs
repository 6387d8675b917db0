/*
 * Maps one row of the Attachments table: a file's name, description, MIME type, size and raw
 * bytes, plus the documents, legislation, object types, organizations, reports, requirements and
 * services that refer to it. Each collection is paired by InverseProperty with a named navigation
 * on the other entity, which is how EF tells apart several references coming from one type. Size
 * is stored as its own value rather than computed from Data.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Legislations;
using Torsavex.CES.API.Core.Data.Entities.Objects;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Reports;
using Torsavex.CES.API.Core.Data.Entities.Requirements;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Data.Entities.Attachments;

[Table("Attachments")]
public class Attachment : EntityBase
{
    [Key]
    [Column("PK_Attachment_Id")]
    public int PkAttachmentId { get; set; }

    [StringLength(128)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    [StringLength(128)]
    public string? Mime { get; set; }

    public int Size { get; set; }

    /// <summary>
    /// Maps the byte array to the provider's MediumBlob column type instead of the default binary
    /// mapping.
    /// </summary>
    [Column(TypeName = "MediumBlob")]
    public byte[]? Data { get; set; }

    [InverseProperty("FkAttachment")]
    public virtual ICollection<Document> Documents { get; set; } = new HashSet<Document>();

    [InverseProperty("FkDocumentAttachment")]
    public virtual ICollection<Legislation> Legislations { get; set; } = new HashSet<Legislation>();

    [InverseProperty("FkIconAttachment")]
    public virtual ICollection<ObjectType> ObjectTypes { get; set; } = new HashSet<ObjectType>();

    [InverseProperty("FkIconAttachment")]
    public virtual ICollection<Organization> Organizations { get; set; } = new HashSet<Organization>();

    [InverseProperty("FkAttachment")]
    public virtual ICollection<Report> Reports { get; set; } = new HashSet<Report>();

    /// <summary>
    /// Requirement points here through two navigations, FkDocumentAttachment and
    /// FkDocumentRelatedAttachment, so each gets its own collection. A requirement lands in the
    /// first collection, the second, or both, depending on which of its keys holds this
    /// attachment's id.
    /// </summary>
    [InverseProperty("FkDocumentAttachment")]
    public virtual ICollection<Requirement> RequirementFkDocumentAttachments { get; set; } = new HashSet<Requirement>();

    [InverseProperty("FkDocumentRelatedAttachment")]
    public virtual ICollection<Requirement> RequirementFkDocumentRelatedAttachments { get; set; } = new HashSet<Requirement>();

    [InverseProperty("FkDiagramAttachment")]
    public virtual ICollection<Service> Services { get; set; } = new HashSet<Service>();

    public Attachment() {
        Documents = new HashSet<Document>();
        Legislations = new HashSet<Legislation>();
        ObjectTypes = new HashSet<ObjectType>();
        Organizations = new HashSet<Organization>();
        Reports = new HashSet<Report>();
        RequirementFkDocumentAttachments = new HashSet<Requirement>();
        RequirementFkDocumentRelatedAttachments = new HashSet<Requirement>();
        Services = new HashSet<Service>();
    }
}
