using System.ComponentModel.DataAnnotations;
using Torsavex.CES.API.Core.Domain.Models.Attachments;

namespace Torsavex.CES.API.Core.Domain.Models.Objects
{
    /// <summary>
    /// Changes to the icon of an object type; the icon content comes in Base64.
    /// </summary>
    public class ObjectTypeUpdateModel : UserRequester
    {
        [Required]
        public int? ObjectTypeId { get; set; }
        public AttachmentModel Icon { get; set; }
    }
}
