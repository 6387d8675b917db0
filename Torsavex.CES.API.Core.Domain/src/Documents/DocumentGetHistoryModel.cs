/*
 * Request for a document's history. The id is required and the version is optional.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentGetHistoryModel : UserRequester
    {
        [Required]
        public int? DocumentId { get; set; }
        public int? DocumentVersion { get; set; }
    }
}
