/*
 * Maps a day row that schedules refer to; the day side only exposes ChannelsSchedulesDay join
 * rows, which also reference Schedule.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Channels;

namespace Torsavex.CES.API.Core.Data.Entities.Schedules
{
    [Table("Days")]
    public class Day : EntityBase
    {
        public Day()
        {
            // Empty set so a new day can take join rows without a null check.
            ChannelsSchedulesDays = new HashSet<ChannelsSchedulesDay>();
        }

        [Key]
        [Column("PK_Day_Id")]
        public int PkDayId { get; set; }
        [StringLength(128)]
        public string Name { get; set; }
        public string Description { get; set; }

        [InverseProperty("FkDay")]
        public virtual ICollection<ChannelsSchedulesDay> ChannelsSchedulesDays { get; set; }
    }
}
