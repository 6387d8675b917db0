/*
 * Document search filters added to BaseSearch. Active defaults to true, so a client that omits it
 * gets true rather than null.
 */
#nullable disable
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentSearchModel : BaseSearch
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Abreviation { get; set; }
        public List<int> RecordStateIds { get; set; }
        public List<int?> DocumentTypeIds { get; set; }
        public IdVersion Organization { get; set; }
        public bool? Active { get; set; } = true;
    }
}
