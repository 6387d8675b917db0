/*
 * Maps a row of Channels_Schedules_Days, linking one channel, one schedule and one day, with
 * free-text observations. Each of the three ids carries a Key attribute and also backs one of the
 * three navigations, whose InverseProperty names the ChannelsSchedulesDays collection on the other
 * side.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities.Schedules;

namespace Torsavex.CES.API.Core.Data.Entities.Channels;

[Table("Channels_Schedules_Days")]
public class ChannelsSchedulesDay
{
    [Key]
    [Column("FK_Channel_Id")]
    public int FkChannelId { get; set; }

    [Key]
    [Column("FK_Schedule_Id")]
    public int FkScheduleId { get; set; }

    [Key]
    [Column("FK_Day_Id")]
    public int FkDayId { get; set; }

    [ForeignKey("FkChannelId")]
    [InverseProperty("ChannelsSchedulesDays")]
    public virtual Channel? FkChannel { get; set; } = null!;

    [ForeignKey("FkDayId")]
    [InverseProperty("ChannelsSchedulesDays")]
    public virtual Day? FkDay { get; set; } = null!;

    [ForeignKey("FkScheduleId")]
    [InverseProperty("ChannelsSchedulesDays")]
    public virtual Schedule? FkSchedule { get; set; } = null!;

    public string? Observations { get; set; }
}
