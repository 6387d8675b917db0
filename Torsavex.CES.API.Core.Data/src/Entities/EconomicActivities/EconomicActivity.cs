/*
 * Maps an economic activity row from Economic_Activities, with its classification columns, to
 * Entity Framework Core. Its translated texts, and the services and organizations that point at
 * it, hang off it as collections. Each collection's [InverseProperty] names the navigation on the
 * other entity, so both sides describe one relationship.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Data.Entities.EconomicActivities;

[Table("Economic_Activities")]
public class EconomicActivity : EntityBase
{
	/// <summary>
	/// Starts all three collections as empty HashSets, so code can add to a new instance before it
	/// is loaded or saved without a null check.
	/// </summary>
	public EconomicActivity()
	{
		EconomicActivityTexts = new HashSet<EconomicActivityText>();
		Organizations = new HashSet<Organization>();
		Services = new HashSet<Service>();
	}

	[Key]
	[Column("PK_Economic_Activity_Id")]
	public int PkEconomicActivityId { get; set; }

	[Column("CAE_Section")]
	[StringLength(2)]
	public string? CaeSection { get; set; }

	[Column("CAE_Division")]
	public int? CaeDivision { get; set; }

	[Column("CAE_Group")]
	public int? CaeGroup { get; set; }

	[Column("CAE_Class")]
	public int? CaeClass { get; set; }

	[Column("CAE_Subclass")]
	public int? CaeSubclass { get; set; }

	[Column("CAE_Designation")]
	[StringLength(512)]
	public string? CaeDesignation { get; set; }


	[InverseProperty("FkEconomicActivities")]
	public virtual ICollection<EconomicActivityText> EconomicActivityTexts { get; set; } 

	[InverseProperty("FkEconomicActivity")]
	public virtual ICollection<Service> Services { get; set; } = null!;

	[InverseProperty("FkEconomicActivity")]
	public virtual ICollection<Organization> Organizations { get; set; } = null!;
}
