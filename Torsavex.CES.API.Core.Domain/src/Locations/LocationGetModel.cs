using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Locations
{
    /// <summary>
    /// Both id and version must be given to address a single version.
    /// </summary>
    public class LocationGetModel : UserRequester
    {
        [Required]
        public int? LocationId { get; set; }
        [Required]
        public int? LocationVersion { get; set; }
    }
}
