/*
 * Moves a point-of-care version to another record state. The nullable id, version and target state
 * are Required. Refusal and EndDate take RequiredIf keyed to RecordStateId with the values 6 and
 * 9, as in the organization change-state model.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.Refusals;
using System;
using System.ComponentModel.DataAnnotations;


namespace Torsavex.CES.API.Core.Domain.Models.PointsOfCare
{
    public class PointOfCareChangeStateModel : UserRequester
    {
        [Required]
        public int? PointOfCareId { get; set; }

        [Required]
        public int? PointOfCareVersion { get; set; }

        [Required]
        public int? RecordStateId { get; set; }

        public String OverrideDuplicate { get; set; }

        [RequiredIf(nameof(RecordStateId), 6)]
        public RefusalModel Refusal { get; set; }

        [RequiredIf(nameof(RecordStateId), 9)]
        public DateTime? EndDate { get; set; } = null;


    }
}
