/*
 * Maps the link between one service version and an external system, stored with that system's
 * name.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Service_External_Systems")]
public class ServiceExternalSystem
{
    /// <summary>
    /// The key has three parts, service id, service version and PkServiceExternalId, so the same
    /// external id can appear once under each service version.
    /// </summary>
    [Key]
    [Column("FK_Service_Id")]
    public int FkServiceId { get; set; }

    [Key]
    [Column("FK_Service_Version")]
    public int FkServiceVersion { get; set; }

    [Key]
    [Column("PK_Service_External_Id")]
    public int PkServiceExternalId { get; set; }

    [Column("External_System_Name")]
    [StringLength(128)]
    public string? ExternalSystemName { get; set; }

    [ForeignKey("FkServiceId,FkServiceVersion")]
    [InverseProperty("ServiceExternalSystems")]
    public virtual Service FkService { get; set; } = null!;
}
