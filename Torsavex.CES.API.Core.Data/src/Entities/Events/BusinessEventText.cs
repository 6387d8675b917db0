/*
 * Holds one language's labels and description for a business event in Business_Event_Texts, joined
 * to it by FkBusinessEventId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Events;

namespace Torsavex.CES.API.Core.Data.Entities.Events;

[Table("Business_Event_Texts")]
public class BusinessEventText
{
	[Key]
	[Column("PK_Business_Event_Text_Id")]
	public int PkBusinessEventTextId { get; set; }

	[Column("FK_Business_Event_Id")]
	public int FkBusinessEventId { get; set; }

	/// <summary>
	/// Language and both labels are length-capped in the model, at 2 and 1024 characters;
	/// Description has no StringLength, so it carries no such cap here.
	/// </summary>
	[StringLength(2)]
	public string? Language { get; set; }

	[Column("Business_Event_Level_1")]
	[StringLength(1024)]
	public string? BusinessEventLevel1 { get; set; }

	[Column("Business_Event_Level_2")]
	[StringLength(1024)]
	public string? BusinessEventLevel2 { get; set; }

	public string? Description { get; set; }

	[ForeignKey("FkBusinessEventId")]
	[InverseProperty("BusinessEventTexts")]
	public virtual BusinessEvent FkBusinessEvent { get; set; } = null!;
}
