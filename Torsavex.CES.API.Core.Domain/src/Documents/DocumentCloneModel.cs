/*
 * Request to copy a document version. Neither the id nor the version is marked required.
 */
#nullable disable

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentCloneModel : UserRequester
    {
        public int? DocumentId { get; set; }
        public int? DocumentVersion { get; set; }
    }
}
