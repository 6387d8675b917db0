using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Objects
{
    /// <summary>
    /// Request of one object type.
    /// </summary>
    public class ObjectTypeGetModel : UserRequester
    {
        [Required]
        public int? ObjectTypeId { get; set; }
    }
}
