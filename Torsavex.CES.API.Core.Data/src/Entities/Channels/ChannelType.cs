/*
 * Maps a row of Channel_Types: a named type with its language-specific texts and the channels that
 * use it. Name here is a single value, while each text row carries its own language, name and
 * description.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities;

namespace Torsavex.CES.API.Core.Data.Entities.Channels;

[Table("Channel_Types")]
public class ChannelType : EntityBase
{
    [Key]
    [Column("PK_Channel_Type_Id")]
    public int PkChannelTypeId { get; set; }

    [StringLength(255)]
    public string? Name { get; set; }

    [InverseProperty("FkChannelType")]
    public virtual ICollection<ChannelTypeText> ChannelTypeTexts { get; set; } = new HashSet<ChannelTypeText>();

    public ChannelType() {
        ChannelTypeTexts = new HashSet<ChannelTypeText>();
        Channels = new HashSet<Channel>();
    }

    [InverseProperty("FkChannelType")]
    public virtual ICollection<Channel> Channels { get; set; } = new HashSet<Channel>();
}
