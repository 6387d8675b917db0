/*
 * Updates a profile. Only ProfileId is Required.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Profiles
{
    public class ProfileUpdateModel : UserRequester
    {
        [Required]
        public int? ProfileId { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// MinLength(1) lets a null list through but rejects an empty one.
        /// </summary>
        [MinLength(1)]
        public IEnumerable<int> Permissions { get; set; }
    }
}
