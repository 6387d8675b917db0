/*
 * Maps an opening and closing pair stored as SQL datetime; ChannelsSchedulesDay join rows, shared
 * with Day, connect schedules to days.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Channels;

namespace Torsavex.CES.API.Core.Data.Entities.Schedules
{
    [Table("Schedules")]
    public class Schedule : EntityBase
    {
        public Schedule()
        {
            ChannelsSchedulesDays = new HashSet<ChannelsSchedulesDay>();
        }

        [Key]
        [Column("PK_Schedule_Id")]
        public int PkScheduleId { get; set; }
        /// <summary>
        /// Both values are non-nullable DateTime, so a new Schedule left unset holds
        /// DateTime.MinValue, which lies outside the SQL datetime range and fails on save.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime Opening { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime Closing { get; set; }
        public string Description { get; set; }

        [InverseProperty("FkSchedule")]
        public virtual ICollection<ChannelsSchedulesDay> ChannelsSchedulesDays { get; set; }
    }
}
