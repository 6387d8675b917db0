/*
 * Profile search on top of BaseSearch. Active and Deleted are nullable, so either filter can be
 * left unset rather than forced to false.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Profiles
{
    public class ProfileSearchModel : BaseSearch
    {
        public IEnumerable<int> ProfilesIds { get; set; }

        public string Name { get; set; }

        public bool? Active { get; set; }

        public bool? Deleted { get; set; }
    }
}
