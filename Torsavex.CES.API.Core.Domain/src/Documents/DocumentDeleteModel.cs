/*
 * Request to delete a document version. Both the id and the version number must be given.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentDeleteModel : UserRequester
    {
        [Required]
        public int? DocumentId { get; set; }
        [Required]
        public int? DocumentVersion { get; set; }
    }
}
