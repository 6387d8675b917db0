/*
 * Names the point-of-care version to clone. Neither id is Required, so either may be null.
 */
using Torsavex.CES.API.Core.Domain.Models;


namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare
{
    public class PointOfCareCloneModel : UserRequester
    {
        public int? PointOfCareId { get; set; }
        public int? PointOfCareVersion { get; set; }
    }
}
