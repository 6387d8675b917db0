/*
 * Records one refusal of a specific organization version, with its refusal type, a free-text
 * description, when it happened and which user made it. Unlike the organization it points to, it
 * has a single-column key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Torsavex.CES.API.Core.Data.Entities.RefusalTypes;
using Torsavex.CES.API.Core.Data.Entities.Users;
#nullable disable

namespace Torsavex.CES.API.Core.Data.Entities.Organizations;

[Table("Organization_Refusal")]
public class OrganizationRefusal
{
    [Key]
    [Column("PK_Organization_Refusal_Id")]
    public int PkOrganizationRefusalId { get; set; }
    [Column("FK_Organization_Id")]
    public int FkOrganizationId { get; set; }
    [Column("FK_Organization_Version")]
    public int FkOrganizationVersion { get; set; }
    [Column("FK_Refusal_Type_Id")]
    public int FkRefusalTypeId { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// TypeName makes the column use the database datetime type rather than the provider's default
    /// for DateTime.
    /// </summary>
    [Column("Refusal_Date", TypeName = "datetime")]
    public DateTime RefusalDate { get; set; }
    /// <summary>
    /// Non-nullable, like the refusal type and organization keys, so every refusal must name the
    /// user who made it.
    /// </summary>
    [Column("FK_Refusal_By")]
    public int FkRefusalBy { get; set; }

    [ForeignKey("FkOrganizationId,FkOrganizationVersion")]
    [InverseProperty("OrganizationRefusals")]
    public virtual Organization FkOrganization { get; set; }
    [ForeignKey("FkRefusalBy")]
    [InverseProperty("OrganizationRefusals")]
    public virtual Users.User FkRefusalByNavigation { get; set; }
    [ForeignKey("FkRefusalTypeId")]
    [InverseProperty("OrganizationRefusals")]
    public virtual RefusalType FkRefusalType { get; set; }
}
