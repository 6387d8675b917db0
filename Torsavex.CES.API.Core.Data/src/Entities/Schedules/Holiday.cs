/*
 * Maps a holiday date with a default text and a set of per-language texts held in HolidayText
 * rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Schedules
{
    [Table("Holidays")]
    public class Holiday : EntityBase
    {
        public Holiday()
        {
            HolidayTexts = new HashSet<HolidayText>();
        }

        [Key]
        [Column("PK_Holiday_Id")]
        public int PkHolidayId { get; set; }
        /// <summary>
        /// Named Holiday1 because a C# member cannot share its enclosing class's name; the column
        /// is still Holiday and is nullable, so a row may lack a date.
        /// </summary>
        [Column("Holiday", TypeName = "datetime")]
        public DateTime? Holiday1 { get; set; }
        [Column("Holiday_Text")]
        [StringLength(1024)]
        public string HolidayText { get; set; }

        [InverseProperty("FkHoliday")]
        public virtual ICollection<HolidayText> HolidayTexts { get; set; }
    }
}
