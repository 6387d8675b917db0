/*
 * Removes the association between a point-of-care version and a service version. Each of the four
 * nullable ids is Required, so none may be omitted.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare.PointOfCareAssociation
{
    public class PointOfCareAssociationRemoveModel : UserRequester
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
