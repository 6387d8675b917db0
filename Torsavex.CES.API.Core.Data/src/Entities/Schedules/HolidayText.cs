/*
 * Holds one language's text and description for a holiday through the required FK_Holiday_Id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Schedules
{
    [Table("Holiday_Texts")]
    public class HolidayText
    {
        [Key]
        [Column("PK_Holiday_Text_Id")]
        public int PkHolidayTextId { get; set; }
        [Column("FK_Holiday_Id")]
        public int FkHolidayId { get; set; }
        [StringLength(2)]
        public string Language { get; set; }
        /// <summary>
        /// Named HolidayText1 because a member cannot share the class name; it maps to the
        /// Holiday_Text column with the same 1024 limit as Holiday.HolidayText.
        /// </summary>
        [Column("Holiday_Text")]
        [StringLength(1024)]
        public string HolidayText1 { get; set; }
        public string Description { get; set; }

        [ForeignKey("FkHolidayId")]
        [InverseProperty("HolidayTexts")]
        public virtual Holiday FkHoliday { get; set; }
    }
}
