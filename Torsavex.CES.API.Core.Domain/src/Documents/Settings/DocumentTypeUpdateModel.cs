/*
 * Request to change a document type's texts. The id is required but Texts is optional.
 * LanguageArray runs with false, where the create request uses true.
 */
#nullable disable
using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Documents.Settings
{
    public class DocumentTypeUpdateModel : UserRequester
    {
        [Required]
        public int? DocumentTypeId { get; set; }
        /// <summary>
        /// LIST, LÍNGUAS DISPONÍVEIS;
        /// </summary>
        [LanguageArray(false)]
        public IEnumerable<TextModel> Texts { get; set; }
    }
}
