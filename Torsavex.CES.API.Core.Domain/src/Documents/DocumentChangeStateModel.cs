/*
 * Request to move a document version to another record state. Id, version and target state are
 * required. RequiredIf ties Refusal to RecordStateId 6 and EndDate to RecordStateId 9.
 */
#nullable disable
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Refusals;
using System;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentChangeStateModel : UserRequester
    {
        [Required]
        public int? DocumentId { get; set; }
        [Required]
        public int? DocumentVersion { get; set; }
        [Required]
        public int? RecordStateId { get; set; }
        public string OverrideDuplicate { get; set; }

        [RequiredIf("RecordStateId", 6)]
        public RefusalModel Refusal { get; set; }

        [RequiredIf("RecordStateId", 9)]
        public DateTime? EndDate { get; set; }
    }
}
