/*
 * Maps a service category in a tree of categories: each category may name a parent category, and
 * its translated texts and the services assigned to it hang off it as collections.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Service_Categories")]
public class ServiceCategory : EntityBase
{
    [Key]
    [Column("PK_Service_Category_Id")]
    public int PkServiceCategoryId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    /// <summary>
    /// A null value marks a top-level category. A non-null value must match another category's
    /// PkServiceCategoryId.
    /// </summary>
    [Column("FK_Service_Category_Parent_Id")]
    public int? FkServiceCategoryParentId { get; set; }

    [ForeignKey("FkServiceCategoryParentId")]
    [InverseProperty("InverseFkServiceCategoryParent")]
    public virtual ServiceCategory? FkServiceCategoryParent { get; set; }

    /// <summary>
    /// This holds the direct children, meaning the categories whose FkServiceCategoryParentId
    /// equals this category's id. Deeper descendants are reached by walking it again on each child.
    /// </summary>
    [InverseProperty("FkServiceCategoryParent")]
    public virtual ICollection<ServiceCategory> InverseFkServiceCategoryParent { get; set; } = new HashSet<ServiceCategory>();

    [InverseProperty("FkServiceCategory")]
    public virtual ICollection<ServiceCategoryText> ServiceCategoryTexts { get; set; } = new HashSet<ServiceCategoryText>();

    [InverseProperty("FkServiceCategory")]
    public virtual ICollection<Service> Services { get; set; } = new HashSet<Service>();
}
