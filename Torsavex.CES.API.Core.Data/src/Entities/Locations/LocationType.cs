/*
 * Maps a location type from Location_Types, with its name, its per-language texts and the
 * locations that use it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Locations;

namespace Torsavex.CES.API.Core.Data.Entities.Locations;

[Table("Location_Types")]
public class LocationType : EntityBase
{
	/// <summary>
	/// Starts both collections empty so texts and locations can be added to a new type before it is
	/// saved.
	/// </summary>
	public LocationType()
	{
		LocationTypeTexts = new HashSet<LocationTypeText>();
		Locations = new HashSet<Location>();
	}

	[Key]
	[Column("PK_Location_Type_Id")]
	public int PkLocationTypeId { get; set; }

	[StringLength(255)]
	public string? Name { get; set; }

    [InverseProperty("FkLocationType")]
    public virtual ICollection<LocationTypeText> LocationTypeTexts { get; set; }

    [InverseProperty("FkLocationType")]
    public virtual ICollection<Location> Locations { get; set; }

}
