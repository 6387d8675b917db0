/*
 * Holds one language's name, description, abbreviation and version comments for a location in
 * Location_Texts.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Locations;

namespace Torsavex.CES.API.Core.Data.Entities.Locations;

[Table("Location_Texts")]
public class LocationText
{
    [Key]
    [Column("PK_Location_Text_Id")]
    public int PkLocationTextId { get; set; }

    [Column("FK_Location_Id")]
    public int FkLocationId { get; set; }

    [Column("FK_Location_Version")]
    public int FkLocationVersion { get; set; }

    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(256)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    [StringLength(64)]
    public string? Abreviation { get; set; }

	[Column("Version_Comments")]
	public string? VersionComments { get; set; }

	/// <summary>
	/// The foreign key lists two properties, so each text belongs to one location version; texts
	/// for version 1 and version 2 of the same location are separate rows.
	/// </summary>
	[ForeignKey("FkLocationId,FkLocationVersion")]
    [InverseProperty("LocationTexts")]
    public virtual Location FkLocation { get; set; } = null!;
}
