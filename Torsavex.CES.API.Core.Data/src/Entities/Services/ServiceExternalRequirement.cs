/*
 * Maps a named external requirement attached to one version of a service, holding a yes/no value.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Service_External_Requirements")]
public class ServiceExternalRequirement
{
    [Key]
    [Column("PK_External_Requirement_Id")]
    public int PkExternalRequirementId { get; set; }

    [Column("FK_Service_Id")]
    public int FkServiceId { get; set; }

    /// <summary>
    /// FkServiceVersion is paired with FkServiceId in FkService, so the requirement belongs to one
    /// exact service version.
    /// </summary>
    [Column("FK_Service_Version")]
    public int FkServiceVersion { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    /// <summary>
    /// This is nullable, so a requirement can be left undecided as well as true or false.
    /// </summary>
    public bool? Value { get; set; }

    [ForeignKey("FkServiceId,FkServiceVersion")]
    [InverseProperty("ServiceExternalRequirements")]
    public virtual Service FkService { get; set; } = null!;
}
