/*
 * Links one organization version to one parent organization version. The key uses all four id and
 * version columns. Each row also stores a required record state for itself and a separate parent
 * record state. It records a creation timestamp, plus approval and obsolescence timestamps that
 * can be empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;

namespace Torsavex.CES.API.Core.Data.Entities.Organizations
{
    [Table("Organizations_Organizations")]
    public class OrganizationsOrganization
    {
        /// <summary>
        /// With all four columns in the key, a given child version and parent version can be linked
        /// only once. A new version of either side produces a new row.
        /// </summary>
        [Key]
        [Column("FK_Organization_Id")]
        public int FkOrganizationId { get; set; }
        [Key]
        [Column("FK_Organization_Version")]
        public int FkOrganizationVersion { get; set; }
        [Key]
        [Column("FK_Organization_Parent_Id")]
        public int FkOrganizationParentId { get; set; }
        [Key]
        [Column("FK_Organization_Parent_Version")]
        public int FkOrganizationParentVersion { get; set; }
        public string Observations { get; set; }
        /// <summary>
        /// FkRecordStateTypeId and FkParentRecordStateTypeId are both required ints that point at
        /// RecordStateType, each through its own navigation.
        /// </summary>
        [Column("FK_Record_State_Type_Id")]
        public int FkRecordStateTypeId { get; set; }
        [Column("FK_Parent_Record_State_Type_Id")]
        public int FkParentRecordStateTypeId { get; set; }
        /// <summary>
        /// The dates are stored as SQL datetime. CreatedDate is not nullable, so an unset value is
        /// written as default(DateTime). The approval and obsolescence dates stay null until they
        /// are set.
        /// </summary>
        [Column("Created_Date", TypeName = "datetime")]
        public DateTime CreatedDate { get; set; }
        [Column("Approved_Date", TypeName = "datetime")]
        public DateTime? ApprovedDate { get; set; }
        [Column("Obsoleted_Date", TypeName = "datetime")]
        public DateTime? ObsoletedDate { get; set; }

        [ForeignKey("FkOrganizationId,FkOrganizationVersion")]
        [InverseProperty("OrganizationsOrganizationFkOrganizations")]
        public virtual Organization FkOrganization { get; set; }
        [ForeignKey("FkOrganizationParentId,FkOrganizationParentVersion")]
        [InverseProperty("OrganizationsOrganizationFkOrganizationParents")]
        public virtual Organization FkOrganizationParent { get; set; }
        /// <summary>
        /// Both state navigations target RecordStateType, so InverseProperty sends them to
        /// different collections on that type.
        /// </summary>
        [ForeignKey("FkParentRecordStateTypeId")]
        [InverseProperty("OrganizationsOrganizationFkParentRecordStateTypes")]
        public virtual RecordStateType FkParentRecordStateType { get; set; }
        [ForeignKey("FkRecordStateTypeId")]
        [InverseProperty("OrganizationsOrganizationFkRecordStateTypes")]
        public virtual RecordStateType FkRecordStateType { get; set; }
    }
}
