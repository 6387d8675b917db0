/*
 * Asks for a point of care's history. Only the id is Required, so the version may be omitted and
 * stay null.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare
{
    public class PointOfCareGetHistoryModel : UserRequester
    {
        [Required]
        public int? PointOfCareId { get; set; }

        public int? PointOfCareVersion { get; set; }
    }
}
