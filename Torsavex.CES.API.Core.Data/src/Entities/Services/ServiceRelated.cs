/*
 * Maps a related-service entry for one service version, classified by a ServiceRelatedType.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Service_Related")]
public class ServiceRelated
{
    [Key]
    [Column("PK_Service_Related_Id")]
    public int PkServiceRelatedId { get; set; }

    [Column("FK_Service_Id")]
    public int FkServiceId { get; set; }

    [Column("FK_Service_Version")]
    public int FkServiceVersion { get; set; }

    /// <summary>
    /// This is a required link, because the id is not nullable. It has to match an existing
    /// ServiceRelatedType, whose ServiceRelateds collection is the other side of this link.
    /// </summary>
    [Column("FK_Service_Related_Type_Id")]
    public int FkServiceRelatedTypeId { get; set; }

    [ForeignKey("FkServiceId,FkServiceVersion")]
    [InverseProperty("ServiceRelateds")]
    public virtual Service FkService { get; set; } = null!;

    [ForeignKey("FkServiceRelatedTypeId")]
    [InverseProperty("ServiceRelateds")]
    public virtual ServiceRelatedType FkServiceRelatedType { get; set; } = null!;
}
