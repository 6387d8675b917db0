/*
 * Fetches one profile by id. Required rejects an omitted id.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Profiles
{
    public class ProfileGetModel : UserRequester
    {
        [Required]
        public int? ProfileId { get; set; }
    }
}
