using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Organizations.Settings
{
    /// <summary>
    /// An organization type with its level, parent type and texts in each language.
    /// </summary>
    public class OrganizationTypeResultModel
    {
        public int OrganizationTypeId { get; set; }

        public IEnumerable<TextModel> Texts { get; set; }

        public int OrganizationLevel { get; set; }

        public int? ParentOrganizationTypeId { get; set; }
    }
}
