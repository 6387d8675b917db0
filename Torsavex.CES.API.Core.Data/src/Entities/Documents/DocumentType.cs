/*
 * Maps the Document_Types lookup table, which documents reference through their optional
 * FkDocumentTypeId.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Documents;

/// <summary>
/// Lookup of document kinds with translated texts.
/// </summary>
[Table("Document_Types")]
public class DocumentType : EntityBase
{
    [Key]
    [Column("PK_Document_Type_Id")]
    public int PkDocumentTypeId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    /// <summary>
    /// Per-language names and descriptions of the type. Name above is a single value kept beside
    /// them.
    /// </summary>
    [InverseProperty("FkDocumentType")]
    public virtual ICollection<DocumentTypeText> DocumentTypeTexts { get; set; } = new HashSet<DocumentTypeText>();

    /// <summary>
    /// Documents of this type. A document with a null type appears in no type's collection.
    /// </summary>
    [InverseProperty("FkDocumentType")]
    public virtual ICollection<Document> Documents { get; set; } = new HashSet<Document>();
}
