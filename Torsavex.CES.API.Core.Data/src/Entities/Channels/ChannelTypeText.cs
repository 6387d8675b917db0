/*
 * Maps a row of Channel_Type_Texts: a name and description for one channel type in the language
 * held by Language.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Channels;

[Table("Channel_Type_Texts")]
public class ChannelTypeText
{
    [Key]
    [Column("PK_Channel_Type_Text_Id")]
    public int PkChannelTypeTextId { get; set; }

    /// <summary>
    /// Non-nullable, so every text row must belong to a channel type.
    /// </summary>
    [Column("FK_Channel_Type_Id")]
    public int FkChannelTypeId { get; set; }

    /// <summary>
    /// Capped at two characters, so "en" fits and "eng" does not.
    /// </summary>
    [StringLength(2)]
    public string? Language { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    [ForeignKey("FkChannelTypeId")]
    [InverseProperty("ChannelTypeTexts")]
    public virtual ChannelType FkChannelType { get; set; } = null!;
}
