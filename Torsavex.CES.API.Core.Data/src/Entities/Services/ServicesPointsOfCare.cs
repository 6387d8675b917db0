/*
 * Links a service version to a point-of-care version and tracks that link's lifecycle. The four id
 * and version columns form the key, and the two pairs also serve as foreign keys to Service and
 * PointsOfCare. An internal state is required, while an external state and its approval date are
 * optional. The creator is required and the updater optional, each a separate User relationship.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Entities.Users;

namespace Torsavex.CES.API.Core.Data.Entities.Services
{
    [Table("Services_Points_Of_Care")]
    public class ServicesPointsOfCare
    {
        [Key]
        [Column("FK_Service_Id")]
        public int FkServiceId { get; set; }
        [Key]
        [Column("FK_Service_Version")]
        public int FkServiceVersion { get; set; }
        [Key]
        [Column("FK_Point_Of_Care_Id")]
        public int FkPointOfCareId { get; set; }
        [Key]
        [Column("FK_Point_Of_Care_Version")]
        public int FkPointOfCareVersion { get; set; }
        [Column("FK_Record_State_Type_Id")]
        public int FkRecordStateTypeId { get; set; }
        /// <summary>
        /// Nullable, so a link may have no external state while its internal state, above, is
        /// always set.
        /// </summary>
        [Column("FK_External_Record_State_Type_Id")]
        public int? FkExternalRecordStateTypeId { get; set; }
        [Column("Cost_Id")]
        public int? CostId { get; set; }
        public string Observations { get; set; }
        [Column("Created_Date", TypeName = "datetime")]
        public DateTime CreatedDate { get; set; }
        [Column("Approved_Date", TypeName = "datetime")]
        public DateTime? ApprovedDate { get; set; }
        [Column("External_Approved_Date", TypeName = "datetime")]
        public DateTime? ExternalApprovedDate { get; set; }
        [Column("Obsoleted_Date", TypeName = "datetime")]
        public DateTime? ObsoletedDate { get; set; }
        /// <summary>
        /// The user who approved the link, set with ApprovedDate.
        /// </summary>
        [Column("FK_Approved_By")]
        public int? ApprovedBy { get; set; }
        /// <summary>
        /// Non-nullable, so every link needs a creating user, while the updater below is optional.
        /// </summary>
        [Column("FK_Created_By")]
        public int FkCreatedBy { get; set; }
        [Column("FK_Updated_By")]
        public int? FkUpdatedBy { get; set; }

        /// <summary>
        /// User is the target of two navigations here, so InverseProperty pairs each one with its
        /// own collection on User.
        /// </summary>
        [ForeignKey("FkCreatedBy")]
        [InverseProperty("ServicesPointsOfCareFkCreatedByNavigations")]
        public virtual User FkCreatedByNavigation { get; set; }
        [ForeignKey("FkUpdatedBy")]
        [InverseProperty("ServicesPointsOfCareFkUpdatedByNavigations")]
        public virtual User FkUpdatedByNavigation { get; set; }
        [ForeignKey("FkExternalRecordStateTypeId")]
        [InverseProperty("ServicesPointsOfCareFkExternalRecordStateTypes")]
        public virtual RecordStateType FkExternalRecordStateType { get; set; }
        /// <summary>
        /// Qualified as PointsOfCare.PointsOfCare because the bare name resolves to the namespace
        /// of the same name; listing id then version in the ForeignKey matches the key order.
        /// </summary>
        [ForeignKey("FkPointOfCareId,FkPointOfCareVersion")]
        [InverseProperty("ServicesPointsOfCares")]
        public virtual PointsOfCare.PointsOfCare FkPointOfCare { get; set; }
        [ForeignKey("FkRecordStateTypeId")]
        [InverseProperty("ServicesPointsOfCareFkRecordStateTypes")]
        public virtual RecordStateType FkRecordStateType { get; set; }
        [ForeignKey("FkServiceId,FkServiceVersion")]
        [InverseProperty("ServicesPointsOfCares")]
        public virtual Service FkService { get; set; }
        /// <summary>
        /// The user who made the link obsolete, set with ObsoletedDate.
        /// </summary>
        [Column("FK_Obsoleted_By")]
        public int? ObsoletedBy { get; set; }
    }
}
