/*
 * Row shape for a tree view result that flattens several things into one record: an organization,
 * its parent key, its level and tree order, and the service, point-of-care and point-of-care
 * service columns. Most columns beyond the organization key are nullable, which lets a row leave
 * the service or point-of-care values empty.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Procedures
{
    public class SpTreeView
    {
        [Column("PK_Organization_Id")] public int PkOrganizationId { get; set; }
        [Column("PK_Organization_Version")] public int PkOrganizationVersion { get; set; }
        [Column("FK_Organization_Parent_Id")] public int? FkOrganizationParentId { get; set; }
        [Column("FK_Organization_Parent_Version")] public int? FkOrganizationParentVersion { get; set; }
        /// <summary>
        /// Level and Name have no Column attribute, so they bind by property name.
        /// </summary>
        public int Level { get; set; }
        public string Name { get; set; }
        [Column("Can_Have_Points_Of_Care")] public bool? CanHavePointsOfCare { get; set; }
        [Column("Can_Have_Services")] public bool? CanHaveServices { get; set; }
        /// <summary>
        /// Mapped as a nullable integer, unlike the string name columns.
        /// </summary>
        [Column("Group_Name")] public int? GroupName { get; set; }
        /// <summary>
        /// The organization's record state is non-nullable here, unlike the service and
        /// point-of-care state ids.
        /// </summary>
        [Column("FK_Record_State_Type_Id")] public int FkRecordStateTypeId { get; set; }
        [Column("Organization_Active")] public bool? OrganizationActive { get; set; }
        [Column("Tree_Order")] public int? TreeOrder { get; set; }
        [Column("Service_Id")] public int? ServiceId { get; set; }
        [Column("Service_Version")] public int? ServiceVersion { get; set; }
        [Column("Service_Name")] public string ServiceName { get; set; }
        [Column("Service_Record_State_Type_Id")] public int? ServiceFkRecordStateTypeId { get; set; }
        [Column("Service_Active")] public bool? ServiceActive { get; set; }
        [Column("Poc_Id")] public int? PocId { get; set; }
        [Column("Poc_Version")] public int? PocVersion { get; set; }
        [Column("Poc_Name")] public string PocName { get; set; }
        [Column("Poc_Record_State_Type_Id")] public int? PocFkRecordStateTypeId { get; set; }
        [Column("Poc_Active")] public bool? PocActive { get; set; }
        [Column("Poc_Service_Id")] public int? PocServiceId { get; set; }
        [Column("Poc_Service_Version")] public int? PocServiceVersion { get; set; }
        [Column("Poc_Service_Name")] public string PocServiceName { get; set; }
        [Column("Poc_Service_Record_State_Type_Id")] public int? PocServiceFkRecordStateTypeId { get; set; }
        [Column("Poc_Service_Active")] public bool? PocServiceActive { get; set; }
        /// <summary>
        /// The only point-of-care service flag that is non-nullable. TypeName bit sets the database
        /// column type it maps to.
        /// </summary>
        [Column("Poc_Service_External", TypeName = "bit")] public bool PocServiceExternal { get; set; }
    }
}
