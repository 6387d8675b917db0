using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Locations
{
    /// <summary>
    /// Request of the approved versions of a location.
    /// </summary>
    public class LocationGetHistoryModel : UserRequester
    {
        [Required]
        public int? LocationId { get; set; }
        public int? LocationVersion { get; set; }
    }
}
