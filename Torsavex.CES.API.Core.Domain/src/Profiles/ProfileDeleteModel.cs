/*
 * Names the profile to delete. Required rejects an omitted id.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Profiles
{
    public class ProfileDeleteModel : UserRequester
    {
        [Required]
        public int? ProfileId { get; set; }
    }
}
