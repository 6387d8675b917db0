using System.ComponentModel.DataAnnotations;
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Refusals;

namespace Torsavex.CES.API.Core.Domain.Models.Locations
{
    /// <summary>
    /// Request to move one location version to another record state.
    /// </summary>
    public class LocationChangeStateModel : UserRequester
    {
        /// <summary>
        /// Declared as int? so that [Required] rejects a missing value instead of accepting 0.
        /// </summary>
        [Required]
        public int? LocationId { get; set; }
        [Required]
        public int? LocationVersion { get; set; }
        [Required]
        public int? RecordStateId { get; set; }
        public string OverrideDuplicate { get; set; }
        /// <summary>
        /// Refusal is required only when RecordStateId is 6, and EndDate only when it is 9.
        /// </summary>
        [RequiredIf("RecordStateId", 6)]
        public RefusalModel Refusal { get; set; }
        [RequiredIf("RecordStateId", 9)]
        public DateTime? EndDate { get; set; }
    }
}
