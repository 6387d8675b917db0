/*
 * Row shape returned by the organization hierarchy procedures. Each row holds an organization's id
 * and version, its optional parent's id and version, and a record state type id.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Procedures
{
    public class SpHierarchical
    {
        [Column("PK_Organization_Id")] public int PkOrganizationId { get; set; }
        [Column("PK_Organization_Version")] public int PkOrganizationVersion { get; set; }
        [Column("FK_Organization_Parent_Id")] public int? FkOrganizationParentId { get; set; }
        [Column("FK_Organization_Parent_Version")] public int? FkOrganizationParentVersion { get; set; }
        [Column("FK_Record_State_Type_Id")] public int FKRecordStateTypeId { get; set; }
    }
}
