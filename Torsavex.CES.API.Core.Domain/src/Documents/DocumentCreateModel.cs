/*
 * Request to create a document from its per-language texts, an IdVersion organization reference
 * and an optional start date.
 */
#nullable disable
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.CheckLists;
using System;
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Documents
{
    public class DocumentCreateModel : UserRequester
    {
        public IEnumerable<DocumentTextsModel> Texts { get; set; }
        public IdVersion Organization { get; set; }

        public DateTime? StartDate { get; set; }
    }
}
