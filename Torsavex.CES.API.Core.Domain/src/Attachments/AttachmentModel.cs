/*
 * Attachment metadata, with the content optionally carried in Data.
 */
#nullable disable
using System.Text.Json.Serialization;

namespace Torsavex.CES.API.Core.Domain.Models.Attachments
{
    public class AttachmentModel
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public string Mime { get; set; }
        public int? Size { get; set; }

        /// <summary>
        /// Data is left out of serialized output when it is null, so a metadata-only response has
        /// no Data key.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Data { get; set; }
    }
}
