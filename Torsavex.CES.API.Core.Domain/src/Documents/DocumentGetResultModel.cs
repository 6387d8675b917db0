/*
 * Full detail of one document version as returned to clients: identity and approved version, type,
 * organization, state, activity, three generic fields, validity dates, texts, attached file, audit
 * fields and refusal data.
 */
#nullable disable
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.CheckLists;
using System;
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentGetResultModel
    {
        public int DocumentId { get; set; }
        public int DocumentVersion { get; set; }
        public int? DocumentApprovedVersion { get; set; }
        public string Code { get; set; }
        public int? DocumentTypeId { get; set; }
        public IdVersion Organization { get; set; }
        public int? RecordStateTypeId { get; set; }
        public bool? DocumentActive { get; set; }
        public string Generic1 { get; set; }
        public string Generic2 { get; set; }
        public string Generic3 { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public IEnumerable<DocumentTextsModel> Texts { get; set; }
        public AttachmentModel Document { get; set; }
        /// <summary>
        /// The explicit null initializer is the same as the default for a nullable bool. The value
        /// stays unknown until the loading code sets it.
        /// </summary>
        public bool? HaveAlreadyDraft { get; set; } = null;
        public DateTime CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public string ApprovedBy { get; set; }
        public int? RefusalType { get; set; }
        public string RefusalText { get; set; }

        /// <summary>
        /// CompareIgnore makes ObjectHelper.GetDifferentProperties skip this property, so a
        /// comparison of two results never reports differences inside the change log itself.
        /// </summary>
        [CompareIgnore]
        public IList<string> ChangeLog { get; set; }
    }
}
