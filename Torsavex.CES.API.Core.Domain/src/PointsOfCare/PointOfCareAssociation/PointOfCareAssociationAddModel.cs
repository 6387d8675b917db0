/*
 * Adds an association between a point-of-care version and a service version. All four nullable ids
 * are Required, so a request missing any of them fails validation.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare.PointOfCareAssociation
{
    public class PointOfCareAssociationAddModel : UserRequester
    {
        [Required]
        public int? PointOfCareId { get; set; }

        [Required]
        public int? PointOfCareVersion { get; set; }

        [Required]
        public int? ServiceId { get; set; }

        [Required]
        public int? ServiceVersion { get; set; }
    }
}
