/*
 * Maps a service rule with a short code and a name, optionally tied to one legislation. Its
 * translated texts and its links to services are child collections.
 */
using Torsavex.CES.API.Core.Data.Entities.Legislations;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Services;

[Table("Service_Rules")]
public class ServiceRule : EntityBase
{
    [Key]
    [Column("PK_Service_Rule_Id")]
    public int PkServiceRuleId { get; set; }

    /// <summary>
    /// Code is capped at 64 characters and Name at 256 characters, which is one more than the 255
    /// used by the text entities.
    /// </summary>
    [StringLength(64)]
    public string? Code { get; set; }

    [StringLength(256)]
    public string? Name { get; set; }

    /// <summary>
    /// This is nullable, so a rule can exist without any legislation.
    /// </summary>
    [Column("FK_Legislation_Id")]
    public int? FkLegislationId { get; set; }

    [ForeignKey("FkLegislationId")]
    [InverseProperty("ServiceRules")]
    public virtual Legislation? FkLegislation { get; set; }

    [InverseProperty("FkServiceRule")]
    public virtual ICollection<ServiceRuleText> ServiceRuleTexts { get; set; } = new HashSet<ServiceRuleText>();

    [InverseProperty("FkServiceRule")]
    public virtual ICollection<ServicesServiceRule> ServicesServiceRules { get; set; } = new HashSet<ServicesServiceRule>();
}
