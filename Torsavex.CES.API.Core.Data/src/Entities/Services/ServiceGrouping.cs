/*
 * Maps a grouping that collects services, with its translated texts kept as a child collection.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Service_Groupings")]
public class ServiceGrouping : EntityBase
{
    [Key]
    [Column("PK_Service_Grouping_Id")]
    public int PkServiceGroupingId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    /// <summary>
    /// The grouping texts and the services both link back through their FkServiceGrouping
    /// navigation.
    /// </summary>
    [InverseProperty("FkServiceGrouping")]
    public virtual ICollection<ServiceGroupingText> ServiceGroupingTexts { get; set; } = new HashSet<ServiceGroupingText>();

    [InverseProperty("FkServiceGrouping")]
    public virtual ICollection<Service> Services { get; set; } = new HashSet<Service>();
}
