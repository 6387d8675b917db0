using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Locations.Settings
{
    /// <summary>
    /// Request of one location type.
    /// </summary>
    public class LocationTypeGetModel : UserRequester
    {
        [Required]
        public int? LocationTypeId { get; set; }
    }
}
