/*
 * Enables or disables a point-of-care version. Enabled is a bool? under Required, so an omitted
 * flag fails validation rather than meaning false.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare
{
    public class PointOfCareEnableDisableModel : UserRequester
    {
        [Required]
        public int? PointOfCareId { get; set; }

        [Required]
        public int? PointOfCareVersion { get; set; }

        [Required]
        public bool? Enabled { get; set; }
    }
}
