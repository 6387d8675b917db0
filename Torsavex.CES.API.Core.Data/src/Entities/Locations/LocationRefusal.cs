/*
 * Records one refusal of a location version in Location_Refusal: which version, the kind of
 * refusal, who refused it, when, and an optional description. It links to three other entities,
 * each through an [InverseProperty] named LocationRefusals on that side.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Locations;
using Torsavex.CES.API.Core.Data.Entities.RefusalTypes;
using Torsavex.CES.API.Core.Data.Entities.Users;

namespace Torsavex.CES.API.Core.Data.Entities.Locations;

[Table("Location_Refusal")]
public class LocationRefusal
{
    [Key]
	[Column("PK_Location_Refusal_Id")]
	public int PkLocationRefusalId { get; set; }

	/// <summary>
	/// FkLocationId and FkLocationVersion together point at one version of a location, so a refusal
	/// belongs to that version only and not to the location as a whole.
	/// </summary>
	[Column("FK_Location_Id")]
	public int FkLocationId { get; set; }

	[Column("FK_Location_Version")]
	public int FkLocationVersion { get; set; }

	[Column("FK_Refusal_Type_Id")]
	public int FkRefusalTypeId { get; set; }

	public string? Description { get; set; }

	[Column("Refusal_Date", TypeName = "datetime")]
	public DateTime RefusalDate { get; set; }

	[Column("FK_Refusal_By")]
	public int FkRefusalBy { get; set; }

	[ForeignKey("FkLocationId,FkLocationVersion")]
	[InverseProperty("LocationRefusals")]
	public virtual Location FkLocation { get; set; } = null!;

	[ForeignKey("FkRefusalBy")]
	[InverseProperty("LocationRefusals")]
	public virtual User FkRefusalByNavigation { get; set; } = null!;

	[ForeignKey("FkRefusalTypeId")]
	[InverseProperty("LocationRefusals")]
	public virtual RefusalType FkRefusalType { get; set; } = null!;
}
