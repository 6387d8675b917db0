/*
 * Maps a row of Auth_Clients: a Guid-keyed client with a Guid secret, descriptive text, a redirect
 * URL of up to 2048 characters and an active flag, without EntityBase.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Torsavex.CES.API.Core.Data.Entities.Auth;

[Table("Auth_Clients")]
public class AuthClient
{
    [Key]
    [Column("PK_Client_Id")]
    public Guid PkClientId { get; set; }

    [Column("Client_Secret")]
    public Guid ClientSecret { get; set; }

    [StringLength(128)]
    public string? Name { get; set; }

    public string? Description { get; set; }

    [Column("Redirect_Url")]
    [StringLength(2048)]
    public string? RedirectUrl { get; set; }

    public bool Active { get; set; }
}
