using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Locations
{
    /// <summary>
    /// Request to delete one location version.
    /// </summary>
    public class LocationDeleteModel : UserRequester
    {
        [Required]
        public int? LocationId { get; set; }
        [Required]
        public int? LocationVersion { get; set; }
    }
}
