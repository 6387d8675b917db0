/*
 * Fetches one point-of-care version. Both nullable ids are Required, so neither may be left out.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare
{
    public class PointOfCareGetModel : UserRequester
    {
        [Required]
        public int? PointOfCareId { get; set; }

        [Required]
        public int? PointOfCareVersion { get; set; }
    }
}
