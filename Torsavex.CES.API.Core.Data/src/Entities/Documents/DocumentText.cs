/*
 * Maps the Document_Texts table, which links per-language texts to one document version through a
 * two-part foreign key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Documents;

/// <summary>
/// One translated text per row for a document version.
/// </summary>
[Table("Document_Texts")]
public class DocumentText
{
    [Key]
    [Column("PK_Document_Text_Id")]
    public int PkDocumentTextId { get; set; }

    /// <summary>
    /// Paired with FkDocumentVersion. Texts attach to a single version, so giving a new version
    /// different texts leaves the older version's texts as they were.
    /// </summary>
    [Column("FK_Document_Id")]
    public int FkDocumentId { get; set; }

    [Column("FK_Document_Version")]
    public int FkDocumentVersion { get; set; }

    /// <summary>
    /// Limited to two characters, which fits a two-letter code such as "en". Nothing here makes a
    /// language unique within one version.
    /// </summary>
    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    [StringLength(64)]
    public string? Abreviation { get; set; }

    public string? Legislation { get; set; }

    public string? Keywords { get; set; }

    [Column("Version_Comments")]
    public string? VersionComments { get; set; }

    [ForeignKey("FkDocumentId,FkDocumentVersion")]
    [InverseProperty("DocumentTexts")]
    public virtual Document FkDocument { get; set; } = null!;
}
