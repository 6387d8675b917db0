/*
 * Holds a localized name and description for one parameter, tied by the required FkParameterId.
 * Language is limited to two characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
#nullable disable

namespace Torsavex.CES.API.Core.Data.Entities.Parameters;

[Table("Parameters_Texts")]
public class ParametersText
{
    [Key]
    [Column("PK_Parameter_Text_Id")]
    public int PkParameterTextId { get; set; }
    [Column("FK_Parameter_Id")]
    public int FkParameterId { get; set; }
    [StringLength(2)]
    public string Language { get; set; }
    [StringLength(255)]
    public string Name { get; set; }
    public string Description { get; set; }

    /// <summary>
    /// The string ParametersTexts must match the collection name on Parameter exactly.
    /// </summary>
    [ForeignKey("FkParameterId")]
    [InverseProperty("ParametersTexts")]
    public virtual Parameter FkParameter { get; set; }
}
