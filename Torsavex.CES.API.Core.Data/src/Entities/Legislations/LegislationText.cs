/*
 * Holds one language's name and description for a legislation in Legislation_Texts, joined through
 * FkLegislationId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Legislations;
using Torsavex.CES.API.Core.Data.Entities.Services;

namespace Torsavex.CES.API.Core.Data.Entities.Legislations;

[Table("Legislation_Texts")]
public class LegislationText
{
	[Key]
	[Column("PK_Legislation_Text_Id")]
	public int PkLegislationTextId { get; set; }

	[Column("FK_Legislation_Id")]
	public int FkLegislationId { get; set; }

	[StringLength(2)]
	public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    /// <summary>
    /// Name is capped at 255 characters, but Description has no StringLength, so its length is left
    /// to the column.
    /// </summary>
    public string? Description { get; set; }

	[ForeignKey("FkLegislationId")]
	[InverseProperty("LegislationTexts")]
	public virtual Legislation FkLegislation { get; set; } = null!;
}
