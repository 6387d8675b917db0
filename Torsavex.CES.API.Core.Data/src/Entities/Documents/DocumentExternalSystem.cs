using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Documents;

/// <summary>
/// Link from one document version to an external system; the key is document id, version and
/// external id together.
/// </summary>
[Table("Document_External_Systems")]
public class DocumentExternalSystem
{
    [Key]
    [Column("FK_Document_Id")]
    public int FkDocumentId { get; set; }

    [Key]
    [Column("FK_Document_Version")]
    public int FkDocumentVersion { get; set; }

    [Key]
    [Column("PK_Document_External_Id")]
    public int PkDocumentExternalId { get; set; }

    [Column("External_System_Name")]
    [StringLength(128)]
    public string? ExternalSystemName { get; set; }

    public string? Observations { get; set; }

    [ForeignKey("FkDocumentId,FkDocumentVersion")]
    [InverseProperty("DocumentExternalSystems")]
    public virtual Document FkDocument { get; set; } = null!;
}
