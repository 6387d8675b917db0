/*
 * Search filters for relation types on top of BaseSearch: a set of ids, a name and a description.
 * None of them is required.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    public class OrganizationRelatedTypeSearchModel : BaseSearch
    {
        public IEnumerable<int> OrganizationRelatedTypeIds { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
