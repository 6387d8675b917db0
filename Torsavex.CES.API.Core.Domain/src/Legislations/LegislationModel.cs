using Torsavex.CES.API.Core.Domain.Models.Attachments;
using Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;

namespace Torsavex.CES.API.Core.Domain.Models.Legislations
{
    /// <summary>
    /// A legislation linked to a service.
    /// </summary>
    public class LegislationModel
    {
        /// <summary>
        /// LegislationId is nullable, so a model may carry no id.
        /// </summary>
        public int? LegislationId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The attached file of the legislation; Texts hold its per-language content.
        /// </summary>
        public AttachmentModel Document { get; set; }
        public IEnumerable<LegislationTextModel> Texts { get; set; }
    }
}
