/*
 * Joins one service version to one legislation and adds free-text observations about that link.
 */
using Torsavex.CES.API.Core.Data.Entities.Legislations;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Services_Legislations")]
public class ServicesLegislation
{
    /// <summary>
    /// The key has three parts, service id, service version and legislation id, so a legislation
    /// can be linked to a given service version only once.
    /// </summary>
    [Key]
    [Column("FK_Service_Id")]
    public int FkServiceId { get; set; }

    [Key]
    [Column("FK_Service_Version")]
    public int FkServiceVersion { get; set; }

    [Key]
    [Column("FK_Legislation_Id")]
    public int FkLegislationId { get; set; }

    /// <summary>
    /// Observations belong to the link itself, so the same legislation can carry different notes
    /// for different service versions.
    /// </summary>
    public string? Observations { get; set; }

    [ForeignKey("FkLegislationId")]
    [InverseProperty("ServicesLegislations")]
    public virtual Legislation FkLegislation { get; set; } = null!;

    [ForeignKey("FkServiceId,FkServiceVersion")]
    [InverseProperty("ServicesLegislations")]
    public virtual Service FkService { get; set; } = null!;
}
