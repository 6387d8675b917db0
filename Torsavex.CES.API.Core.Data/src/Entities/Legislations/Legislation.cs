/*
 * Maps a legislation row from Legislations with its code, name, URL and an optional attachment. It
 * exposes the documents, translated texts, service rules and service links that point back at it.
 * Each collection's [InverseProperty] names the FkLegislation navigation on the other entity, so
 * the two sides form one relationship.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Attachments;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Data.Entities.Legislations;

[Table("Legislations")]
public class Legislation : EntityBase
{	
	/// <summary>
	/// Calls the base constructor first, then starts all four collections as empty sets so a new
	/// legislation can gather children before it is saved.
	/// </summary>
	public Legislation() :base ()
	{
        Documents = new HashSet<Document>();
        LegislationTexts = new HashSet<LegislationText>();
		ServiceRules = new HashSet<ServiceRule>();
		ServicesLegislations = new HashSet<ServicesLegislation>();
	}

    [Key]
	[Column("PK_Legislation_Id")]
    public int PkLegislationId { get; set; }

    [StringLength(64)]
    public string? Code { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    [StringLength(2048)]
    public string? Url { get; set; }

	/// <summary>
	/// Nullable, so a legislation may have no attachment; FkDocumentAttachment is then null.
	/// </summary>
	[Column("FK_Document_Attachment_Id")]
	public int? FkDocumentAttachmentId { get; set; }

	[ForeignKey("FkDocumentAttachmentId")]
	[InverseProperty("Legislations")]
	public virtual Attachment? FkDocumentAttachment { get; set; }

	[InverseProperty("FkLegislation")]
	public virtual ICollection<Document> Documents { get; set; }

	[InverseProperty("FkLegislation")]
    public virtual ICollection<LegislationText> LegislationTexts { get; set; }

	[InverseProperty("FkLegislation")]
	public virtual ICollection<ServiceRule> ServiceRules { get; set; }

	[InverseProperty("FkLegislation")]
	public virtual ICollection<ServicesLegislation> ServicesLegislations { get; set; }
}
