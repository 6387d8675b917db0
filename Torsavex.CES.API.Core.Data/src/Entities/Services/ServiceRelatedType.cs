/*
 * Maps a kind of relationship used to classify ServiceRelated rows, with translated texts kept as
 * a child collection.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Service_Related_Types")]
public class ServiceRelatedType : EntityBase
{
    [Key]
    [Column("PK_Service_Related_Type_Id")]
    public int PkServiceRelatedTypeId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    /// <summary>
    /// The texts and the related-service rows both link back through their FkServiceRelatedType
    /// navigation.
    /// </summary>
    [InverseProperty("FkServiceRelatedType")]
    public virtual ICollection<ServiceRelatedTypeText> ServiceRelatedTypeTexts { get; set; } = new HashSet<ServiceRelatedTypeText>();

    [InverseProperty("FkServiceRelatedType")]
    public virtual ICollection<ServiceRelated> ServiceRelateds { get; set; } = new HashSet<ServiceRelated>();
}
