/*
 * History entry of a point of care. Unlike the organization entry, the id and version here are
 * nullable; the approval date is not.
 */
using System;

namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare
{
    public class PointOfCareGetHistoryResultModel
    {
        public int? PointOfCareId { get; set; }

        public int? PointOfCareVersion { get; set; }

        public DateTime PointOfCareApprovedDate { get; set; }
    }
}
