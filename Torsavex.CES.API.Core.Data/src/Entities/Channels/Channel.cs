/*
 * Maps a row of Channels, optionally linked to one channel type and one address, with collections
 * of its schedule-day entries and of the points of care that refer to it. Both foreign keys are
 * nullable, so a channel can exist with neither link.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities;
using Torsavex.CES.API.Core.Data.Entities.Addresses;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;

namespace Torsavex.CES.API.Core.Data.Entities.Channels;

[Table("Channels")]
public class Channel : EntityBase
{
    [Key]
    [Column("PK_Channel_Id")]
    public int PkChannelId { get; set; }

    [Column("FK_Channel_Type_Id")]
    public int? FkChannelTypeId { get; set; }

    [Column("FK_Address_Id")]
    public int? FkAddressId { get; set; }

    /// <summary>
    /// InverseProperty names Address.Channels, the collection that lists this channel on the
    /// address side.
    /// </summary>
    [ForeignKey("FkAddressId")]
    [InverseProperty("Channels")]
    public virtual Address? FkAddress { get; set; }

    [ForeignKey("FkChannelTypeId")]
    [InverseProperty("Channels")]
    public virtual ChannelType? FkChannelType { get; set; }

    [InverseProperty("FkChannel")]
    public virtual ICollection<ChannelsSchedulesDay> ChannelsSchedulesDays { get; set; } = new HashSet<ChannelsSchedulesDay>();

    public Channel() {
        ChannelsSchedulesDays = new HashSet<ChannelsSchedulesDay>();
        PointsOfCares = new HashSet<PointsOfCare.PointsOfCare>();
    }

    [InverseProperty("FkChannel")]
    public virtual ICollection<PointsOfCare.PointsOfCare> PointsOfCares { get; set; } = new HashSet<PointsOfCare.PointsOfCare>();
}
