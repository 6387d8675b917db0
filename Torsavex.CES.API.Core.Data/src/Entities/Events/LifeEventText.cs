/*
 * Holds one language's level-one label and description for a life event in Life_Event_Texts,
 * joined to it by FkLifeEventId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Events;

namespace Torsavex.CES.API.Core.Data.Entities.Events;

[Table("Life_Event_Texts")]
public class LifeEventText
{
	[Key]
	[Column("PK_Life_Event_Text_Id")]
	public int PkLifeEventTextId { get; set; }

	[Column("FK_Life_Event_Id")]
	public int FkLifeEventId { get; set; }

	[StringLength(2)]
	public string? Language { get; set; }

	[Column("Life_Event_Level_1")]
	[StringLength(1024)]
	public string? LifeEventLevel1 { get; set; }

	public string? Description { get; set; }

	/// <summary>
	/// Pairs with LifeEvent.LifeEventTexts; the = null! only silences nullable warnings, and the
	/// value stays null until the navigation is set or loaded.
	/// </summary>
	[ForeignKey("FkLifeEventId")]
	[InverseProperty("LifeEventTexts")]
	public virtual LifeEvent FkLifeEvent { get; set; } = null!;
}
