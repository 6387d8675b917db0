/*
 * Request to change a legislation entry by its required id. It must resend Code and may carry Url,
 * texts and an attachment.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;

public class LegislationUpdateModel : UserRequester
{
    [Required]
    public int? LegislationId { get; set; }
    /// <summary>
    /// The Code is required again on update, so an update that leaves it out or sends it blank
    /// fails.
    /// </summary>
    [Required]
    public string Code { get; set; }
    public string? Url { get; set; }
    /// <summary>
    /// This list has no Required or MinLength, so the texts may be omitted.
    /// </summary>
    [LanguageArray(false)]
    public IEnumerable<LegislationTextModel> Texts { get; set; }
    public Torsavex.CES.API.Core.Domain.Models.Attachments.AttachmentModel? Document { get; set; }
}
