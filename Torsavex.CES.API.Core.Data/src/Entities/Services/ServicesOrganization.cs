/*
 * Links a service version to a parent organization version, keyed by all four id and version
 * columns, and records the link's own approval state. It keeps two state types, one for the link
 * and one for the parent, each a separate relationship to RecordStateType. Created, approved and
 * obsoleted dates track the link's lifecycle, and only the created date is required.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;

namespace Torsavex.CES.API.Core.Data.Entities.Services
{
    [Table("Services_Organizations")]
    public class ServicesOrganization
    {
        /// <summary>
        /// The four key columns together identify a link, so the same service version can join the
        /// same organization version only once.
        /// </summary>
        [Key]
        [Column("FK_Service_Id")]
        public int FkServiceId { get; set; }
        [Key]
        [Column("FK_Service_Version")]
        public int FkServiceVersion { get; set; }
        [Key]
        [Column("FK_Organization_Parent_Id")]
        public int FkOrganizationParentId { get; set; }
        [Key]
        [Column("FK_Organization_Parent_Version")]
        public int FkOrganizationParentVersion { get; set; }
        public string Observations { get; set; }
        [Column("FK_Record_State_Type_Id")]
        public int FkRecordStateTypeId { get; set; }
        [Column("FK_Parent_Record_State_Type_Id")]
        public int FkParentRecordStateTypeId { get; set; }
        [Column("Created_Date", TypeName = "datetime")]
        public DateTime CreatedDate { get; set; }
        [Column("Approved_Date", TypeName = "datetime")]
        public DateTime? ApprovedDate { get; set; }
        [Column("Obsoleted_Date", TypeName = "datetime")]
        public DateTime? ObsoletedDate { get; set; }

        [ForeignKey("FkOrganizationParentId,FkOrganizationParentVersion")]
        [InverseProperty("ServicesOrganizations")]
        public virtual Organization FkOrganizationParent { get; set; }
        /// <summary>
        /// Two navigations reach RecordStateType, so each InverseProperty names the collection on
        /// RecordStateType that pairs with it; without them the relationships would be ambiguous.
        /// </summary>
        [ForeignKey("FkParentRecordStateTypeId")]
        [InverseProperty("ServicesOrganizationFkParentRecordStateTypes")]
        public virtual RecordStateType FkParentRecordStateType { get; set; }
        [ForeignKey("FkRecordStateTypeId")]
        [InverseProperty("ServicesOrganizationFkRecordStateTypes")]
        public virtual RecordStateType FkRecordStateType { get; set; }
        [ForeignKey("FkServiceId,FkServiceVersion")]
        [InverseProperty("ServicesOrganizations")]
        public virtual Service FkService { get; set; }
    }
}
