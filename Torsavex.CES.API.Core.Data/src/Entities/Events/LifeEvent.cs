/*
 * Maps a life event row from Life_Events, with a level-one label and collections of its
 * per-language texts and of the services that reference it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Data.Entities.Events;

[Table("Life_Events")]
public class LifeEvent : EntityBase
{
	/// <summary>
	/// The constructor body runs after the property initializers, so these empty sets replace the
	/// null! defaults and a new instance starts with usable collections.
	/// </summary>
	public LifeEvent()
	{
		LifeEventTexts = new HashSet<LifeEventText>();
		Services = new HashSet<Service>();
	}

    [Key]
	[Column("PK_Life_Event_Id")]
    public int PkLifeEventId { get; set; }

	[Column("Life_Event_Level_1")]
	[StringLength(1024)]
	public string? LifeEventLevel1 { get; set; }


    [InverseProperty("FkLifeEvent")]
	public virtual ICollection<LifeEventText> LifeEventTexts { get; set; } = null!;

	[InverseProperty("FkLifeEvent")]
	public virtual ICollection<Service> Services { get; set; } = null!;
}
