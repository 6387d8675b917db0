/*
 * Holds one language's designation for an economic activity in Economic_Activity_Texts, linked to
 * its parent through FkEconomicActivitiesId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.EconomicActivities;

namespace Torsavex.CES.API.Core.Data.Entities.EconomicActivities;

[Table("Economic_Activity_Texts")]
public class EconomicActivityText
{
	[Key]
	[Column("PK_Economic_Activity_Text_Id")]
	public int PkEconomicActivityTextId { get; set; }

	[Column("FK_Economic_Activities_Id")]
	public int FkEconomicActivitiesId { get; set; }

	[StringLength(2)]
	public string? Language { get; set; }

	[StringLength(512)]
	public string? Designation { get; set; }

	/// <summary>
	/// Binds this navigation to FkEconomicActivitiesId and pairs it with the parent's
	/// EconomicActivityTexts, so both describe the one relationship stored in that column.
	/// </summary>
	[ForeignKey("FkEconomicActivitiesId")]
	[InverseProperty("EconomicActivityTexts")]
	public virtual EconomicActivity FkEconomicActivities { get; set; } = null!;
}
