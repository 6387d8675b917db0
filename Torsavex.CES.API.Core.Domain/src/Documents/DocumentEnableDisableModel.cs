/*
 * Request to turn a document version on or off. Enabled is a nullable bool, so Required rejects a
 * missing value instead of reading it as false.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentEnableDisableModel : UserRequester
    {
        [Required]
        public int? DocumentId { get; set; }
        [Required]
        public int? DocumentVersion { get; set; }
        [Required]
        public bool? Enabled { get; set; }
    }
}
