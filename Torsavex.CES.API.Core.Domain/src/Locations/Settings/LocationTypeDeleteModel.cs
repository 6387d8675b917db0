using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Locations.Settings
{
    /// <summary>
    /// Request to delete a location type.
    /// </summary>
    public class LocationTypeDeleteModel : UserRequester
    {
        [Required]
        public int? LocationTypeId { get; set; }
    }
}
