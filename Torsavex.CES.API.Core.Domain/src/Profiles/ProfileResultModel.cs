/*
 * Profile as returned: its id, its name, active and deleted flags, and its permissions as a list
 * of int ids.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Profiles
{
    public class ProfileResultModel
    {
        public int ProfileId { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }

        public bool Deleted { get; set; }

        public IEnumerable<int> Permissions { get; set; }
    }
}
