/*
 * Request to fetch one document type by its required id.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Documents.Settings
{
    public class DocumentTypeGetModel : UserRequester
    {
        [Required]
        public int? DocumentTypeId { get; set; }
    }
}
