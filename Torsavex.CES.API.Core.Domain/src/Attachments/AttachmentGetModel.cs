/*
 * Attachment request made for a user. The ints are nullable so that Required rejects an id or size
 * missing from the body instead of taking zero.
 */
#nullable disable
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Attachments
{
    public class AttachmentGetModel : UserRequester
    {
        [Required]
        public int? Id { get; set; }
        [Required]
        public string Name { get; set; }
        [Required]
        public string Mime { get; set; }
        [Required]
        public int? Size { get; set; }
    }
}
