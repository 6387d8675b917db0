/*
 * Lists the associations of one point of care. Its id and version are Required, while
 * RecordStateTypeIds, a list of nullable ints, is optional.
 */
using Torsavex.CES.API.Core.Domain.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare.PointOfCareAssociation
{
    public class PointOfCareAssociationSearchModel : BaseSearch
    {
        [Required]
        public int? PointOfCareId { get; set; }

        [Required]
        public int? PointOfCareVersion { get; set; }

        public IList<int?> RecordStateTypeIds { get; set; }
    }
}
