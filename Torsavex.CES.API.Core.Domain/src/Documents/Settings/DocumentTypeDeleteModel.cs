/*
 * Request to delete a document type, identified by a required nullable DocumentTypeId.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Documents.Settings
{
    public class DocumentTypeDeleteModel : UserRequester
    {
        [Required]
        public int? DocumentTypeId { get; set; }
    }
}
