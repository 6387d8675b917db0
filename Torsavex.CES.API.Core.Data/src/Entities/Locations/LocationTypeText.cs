/*
 * Holds one language's name and description for a location type in Location_Type_Texts, joined
 * through FkLocationTypeId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Locations;

namespace Torsavex.CES.API.Core.Data.Entities.Locations;

[Table("Location_Type_Texts")]
public class LocationTypeText
{
	[Key]
	[Column("PK_Location_Type_Text_Id")]
	public int PkLocationTypeTextId { get; set; }

	[Column("FK_Location_Type_Id")]
	public int FkLocationTypeId { get; set; }

	[StringLength(2)]
	public string? Language { get; set; }

	[StringLength(255)]
	public string? Name { get; set; }

	public string? Description { get; set; }

	/// <summary>
	/// Pairs with LocationType.LocationTypeTexts; = null! only silences nullable warnings, and the
	/// value stays null until set or loaded.
	/// </summary>
	[ForeignKey("FkLocationTypeId")]
	[InverseProperty("LocationTypeTexts")]
	public virtual LocationType FkLocationType { get; set; } = null!;
}
