/*
 * Request to edit a document version. Only the id and version are required and every other field
 * is optional. Texts runs LanguageArray with false, as the other update requests do.
 */
#nullable disable
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.CheckLists;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentUpdateModel : UserRequester
    {
        [Required]
        public int? DocumentId { get; set; }
        [Required]
        public int? DocumentVersion { get; set; }
        public int? DocumentTypeId { get; set; }
        public IdVersion Organization { get; set; }
        public string Generic1 { get; set; }
        public string Generic2 { get; set; }
        public string Generic3 { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// DocumentActive is a plain bool, so an update body that leaves it out binds as false
        /// rather than null.
        /// </summary>
        public bool DocumentActive { get; set; }
        public AttachmentModel Document { get; set; }

        /// <summary>
        /// LIST, LÍNGUAS DISPONÍVEIS;
        /// </summary>
        [LanguageArray(false)]
        public IEnumerable<DocumentTextsModel> Texts { get; set; }
    }
}
