/*
 * One history entry: a document version and its approval date, all non-nullable.
 */
using System;

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentGetHistoryResultModel
    {
        public int DocumentId { get; set; }
        public int DocumentVersion { get; set; }
        public DateTime DocumentApprovedDate { get; set; }
    }
}
