/*
 * Maps a business event row from Business_Events, with a level-one label and collections of its
 * per-language texts and of the services that reference it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Data.Entities.Events;

[Table("Business_Events")]
public class BusinessEvent : EntityBase
{
	/// <summary>
	/// Starts both collections empty so a new event can take texts and services before it is saved.
	/// </summary>
	public BusinessEvent()
	{
		BusinessEventTexts = new HashSet<BusinessEventText>();
		Services = new HashSet<Service>();
	}

    [Key]
	[Column("PK_Business_Event_Id")]
    public int PkBusinessEventId { get; set; }

	[Column("Business_Event_Level_1")]
	[StringLength(1024)]
	public string? BusinessEventLevel1 { get; set; }


    [InverseProperty("FkBusinessEvent")]
	public virtual ICollection<BusinessEventText> BusinessEventTexts { get; set; } 

	[InverseProperty("FkBusinessEvent")]
	public virtual ICollection<Service> Services { get; set; }
}
