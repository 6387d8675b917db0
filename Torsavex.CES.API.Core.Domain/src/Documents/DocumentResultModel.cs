/*
 * Flattened document summary. Ids and version numbers sit beside the display names of the state,
 * type and organization, so no nested objects are needed. Active is a plain bool and is always
 * present.
 */
#nullable disable

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentResultModel
    {
        public int DocumentId { get; set; }
        public int DocumentVersion { get; set; }
        public int? DocumentApprovedVersion { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Abreviation { get; set; }
        public string Document { get; set; }
        public int? RecordStateTypeId { get; set; }
        public string RecordStateType { get; set; }
        public int? DocumentTypeId { get; set; }
        public string DocumentType { get; set; }
        public int? OrganizationId { get; set; }
        public int? OrganizationVersion { get; set; }
        public string Organization { get; set; }
        public bool Active { get; set; }
    }
}
