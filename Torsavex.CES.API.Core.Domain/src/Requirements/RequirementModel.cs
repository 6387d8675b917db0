/*
 * Service requirement, listed in ServiceGetResultModel and ServiceUpdateModel, with two optional
 * attachments; RecipientId and ResultTypeId are plain ids, not nested models.
 */
using Torsavex.CES.API.Core.Domain.Models.Attachments;

namespace Torsavex.CES.API.Core.Domain.Models.Requirements;

public class RequirementModel
{
    public int? RequirementId { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public AttachmentModel? Document { get; set; }
    public int? RecipientId { get; set; }
    public int? ResultTypeId { get; set; }
    public AttachmentModel? DocumentRelated { get; set; }
}
