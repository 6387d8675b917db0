/*
 * Relation type as returned: a non-nullable id and its texts, which may be null.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    public class OrganizationRelatedTypeResultModel
    {
        public int OrganizationRelatedTypeId { get; set; }

        public IEnumerable<TextModel> Texts { get; set; }
    }
}
