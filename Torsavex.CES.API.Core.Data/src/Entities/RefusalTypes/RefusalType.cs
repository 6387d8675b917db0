/*
 * Maps the Refusal_Types lookup table: each row names one refusal reason and carries its
 * translated texts, and the refusal rows of documents, locations, organizations, points of care
 * and services point back to it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Data.Entities.RefusalTypes;

/// <summary>
/// Lookup of the reasons a version can be refused, with translated texts.
/// </summary>
[Table("Refusal_Types")]
public class RefusalType : EntityBase
{
    [Key]
    [Column("PK_Refusal_Type_Id")]
    public int PkRefusalTypeId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    /// <summary>
    /// Each InverseProperty names the FkRefusalType navigation on the other entity, so EF pairs
    /// every collection here with that foreign key instead of inferring the relationship.
    /// </summary>
    [InverseProperty("FkRefusalType")]
    public virtual ICollection<RefusalTypeText> RefusalTypeTexts { get; set; } = new HashSet<RefusalTypeText>();

    /// <summary>
    /// The collections start as empty HashSets, so code can add to a new RefusalType without a null
    /// check before anything is loaded.
    /// </summary>
    [InverseProperty("FkRefusalType")]
    public virtual ICollection<DocumentRefusal> DocumentRefusals { get; set; } = new HashSet<DocumentRefusal>();

    [InverseProperty("FkRefusalType")]
    public virtual ICollection<LocationRefusal> LocationRefusals { get; set; } = new HashSet<LocationRefusal>();

    [InverseProperty("FkRefusalType")]
    public virtual ICollection<OrganizationRefusal> OrganizationRefusals { get; set; } = new HashSet<OrganizationRefusal>();

    [InverseProperty("FkRefusalType")]
    public virtual ICollection<PointOfCareRefusal> PointOfCareRefusals { get; set; } = new HashSet<PointOfCareRefusal>();

    [InverseProperty("FkRefusalType")]
    public virtual ICollection<ServiceRefusal> ServiceRefusals { get; set; } = new HashSet<ServiceRefusal>();
}
