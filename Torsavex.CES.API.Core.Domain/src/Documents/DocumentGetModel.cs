/*
 * Request to fetch one document version. Both the id and the version are required.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentGetModel : UserRequester
    {
        [Required]
        public int? DocumentId { get; set; }
        [Required]
        public int? DocumentVersion { get; set; }
    }
}
