/*
 * Maps the Document_Type_Texts table, the per-language side of DocumentType.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Documents;

/// <summary>
/// One translated name and description of a document type.
/// </summary>
[Table("Document_Type_Texts")]
public class DocumentTypeText
{
    [Key]
    [Column("PK_Document_Type_Text_Id")]
    public int PkDocumentTypeTextId { get; set; }

    /// <summary>
    /// Non-nullable, so each text row belongs to exactly one document type.
    /// </summary>
    [Column("FK_Document_Type_Id")]
    public int FkDocumentTypeId { get; set; }

    /// <summary>
    /// Two-character limit. No uniqueness per type and language is declared here.
    /// </summary>
    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    [ForeignKey("FkDocumentTypeId")]
    [InverseProperty("DocumentTypeTexts")]
    public virtual DocumentType FkDocumentType { get; set; } = null!;
}
