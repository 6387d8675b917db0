/*
 * Adds the columns common to coded, named records on top of the audit base. Each property is
 * mapped to an explicit snake-case column name, so renaming a property does not rename its column.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities
{
    /// <summary>
    /// Shared fields for coded, named records that carry a record state, a validity period and
    /// approval data. ApprovedVersion starts at 1 on a new instance rather than null.
    /// </summary>
    public class ObjectBase : EntityBase, Interfaces.IObjectBase
    {
        #region Constructors

        /// <summary>
        /// Runs after the EntityBase constructor, so a new record is active, not deleted,
        /// timestamped and not in history.
        /// </summary>
        public ObjectBase()
        {
            InHistory = false;
        }

        #endregion

        #region Fields

        [StringLength(64)]
        public string Code { get; set; }

        [StringLength(128)]
        public string Name { get; set; }

        [Column("FK_Record_State_Type_Id")]
        public int FkRecordStateTypeId { get; set; }

        /// <summary>
        /// The SQL date column type keeps only the day, so any time of day set on StartDate or
        /// EndDate is not part of the stored value.
        /// </summary>
        [Column("Start_Date", TypeName = "date")]
        public DateTime? StartDate { get; set; }

        [Column("End_Date", TypeName = "date")]
        public DateTime? EndDate { get; set; }

        [Column("Approved", TypeName = "datetime")]
        public DateTime? ApprovedDate { get; set; }

        [Column("FK_Approved_By")]
        public int? FkApprovedBy { get; set; }

        [Column("Approved_Version")]
        public int? ApprovedVersion { get; set; } = 1;

        [Column("In_History")]
        public bool InHistory { get; set; }

        [Column("Generic_1")]
        public string Generic1 { get; set; }

        [Column("Generic_2")]
        public string Generic2 { get; set; }

        [Column("Generic_3")]
        public string Generic3 { get; set; }

        #endregion
    }
}
