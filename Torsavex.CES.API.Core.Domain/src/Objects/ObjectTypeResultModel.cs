using System.Collections.Generic;
using Torsavex.CES.API.Core.Domain.Models.Attachments;

namespace Torsavex.CES.API.Core.Domain.Models.Objects
{
    /// <summary>
    /// An object type with its texts in each language and its icon, if any.
    /// </summary>
    public class ObjectTypeResultModel
    {
        public int Id { get; set; }

        public IEnumerable<TextModel> Texts { get; set; }

        public AttachmentModel Icon { get; set; }
    }
}
