/*
 * Records an external system name for one organization version. The key is the organization id,
 * its version and an external id together, so the same external id can recur under different
 * organizations or versions.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
#nullable disable

namespace Torsavex.CES.API.Core.Data.Entities.Organizations;

[Table("Organization_External_System")]
public class OrganizationExternalSystem
{
    [Key]
    [Column("FK_Organization_Id")]
    public int FkOrganizationId { get; set; }
    [Key]
    [Column("FK_Organization_Version")]
    public int FkOrganizationVersion { get; set; }
    [Key]
    [Column("PK_Organization_External_Id")]
    public int PkOrganizationExternalId { get; set; }
    [Column("External_System_Name")]
    [StringLength(128)]
    public string ExternalSystemName { get; set; }

    [ForeignKey("FkOrganizationId,FkOrganizationVersion")]
    [InverseProperty("OrganizationExternalSystems")]
    public virtual Organization FkOrganization { get; set; }
}
