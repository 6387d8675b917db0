/*
 * External system id and name for a point of care. Required rejects a null id, and a null, empty
 * or whitespace name.
 */
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare
{
    public class PointOfCareExternalSystemsModel
    {
        [Required]
        public int? ExternalSystemId { get; set; }

        [Required]
        public string ExternalSystemName { get; set; }
    }
}
