/*
 * Maps a row of Contacts: a contact value of up to 255 characters with a required scope and type,
 * optionally attached to a versioned organization, a versioned point of care, or both. Each
 * optional link is a two-part id-and-version key, listed in the same order as the target's key
 * parts.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Torsavex.CES.API.Core.Data.Entities;
using Torsavex.CES.API.Core.Data.Entities.Organizations;
using Torsavex.CES.API.Core.Data.Entities.PointsOfCare;

namespace Torsavex.CES.API.Core.Data.Entities.Contacts;

[Table("Contacts")]
public class Contact : EntityBase
{
    [Key]
    [Column("PK_Contact_Id")]
    public int PkContactId { get; set; }

    [Column("FK_Contact_Scope_Id")]
    public int FkContactScopeId { get; set; }

    [Column("FK_Contact_Type_Id")]
    public int FkContactTypeId { get; set; }

    [Column("Contact_Value")]
    [StringLength(255)]
    public string? ContactValue { get; set; }

    [Column("FK_Organization_Id")]
    public int? FkOrganizationId { get; set; }

    [Column("FK_Organization_Version")]
    public int? FkOrganizationVersion { get; set; }

    /// <summary>
    /// If either part of a pair is null, EF treats the link as absent, so setting FkPointOfCareId
    /// while FkPointOfCareVersion is null leaves FkPointOfCare unresolved.
    /// </summary>
    [Column("FK_Point_Of_Care_Id")]
    public int? FkPointOfCareId { get; set; }

    [Column("FK_Point_Of_Care_Version")]
    public int? FkPointOfCareVersion { get; set; }

    [ForeignKey("FkContactScopeId")]
    [InverseProperty("Contacts")]
    public virtual ContactScope FkContactScope { get; set; } = null!;

    [ForeignKey("FkContactTypeId")]
    [InverseProperty("Contacts")]
    public virtual ContactType FkContactType { get; set; } = null!;

    [ForeignKey("FkOrganizationId,FkOrganizationVersion")]
    [InverseProperty("Contacts")]
    public virtual Organization? FkOrganization { get; set; }

    [ForeignKey("FkPointOfCareId,FkPointOfCareVersion")]
    [InverseProperty("Contacts")]
    public virtual PointsOfCare.PointsOfCare? FkPointOfCare { get; set; }
}
