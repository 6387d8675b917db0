/*
 * Approves or rejects an association between a point of care and a service. All four ids are
 * Required.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare.PointOfCareAssociation
{
    public class PointOfCareAssociationApproveModel : UserRequester
    {
        [Required]
        public int? PointOfCareId { get; set; }

        [Required]
        public int? PointOfCareVersion { get; set; }

        [Required]
        public int? ServiceId { get; set; }

        [Required]
        public int? ServiceVersion { get; set; }

        /// <summary>
        /// Approve starts false, so an omitted value binds false and passes Required; only an
        /// explicit null fails.
        /// </summary>
        [Required]
        public bool? Approve { get; set; } = false;
    }
}
