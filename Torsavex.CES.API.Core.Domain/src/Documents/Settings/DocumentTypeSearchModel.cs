/*
 * Document type search filters added to BaseSearch: ids, a name and a description.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Documents.Settings
{
    public class DocumentTypeSearchModel : BaseSearch
    {
        public IEnumerable<int> DocumentTypeIds { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
