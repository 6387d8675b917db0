/*
 * Machine-to-machine login request carrying a client id and a client secret, each typed as a GUID.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Account
{
    public class SystemLoginModel
    {
        [Required]
        public Guid ClientId { get; set; }
        [Required]
        public Guid ClientSecret { get; set; }
    }
}
