/*
 * Request to create a legislation entry. It needs a Code and per-language texts, and may also
 * carry a Url and an attached document.
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using Torsavex.CES.API.Core.Domain.Models.Attachments;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;

public class LegislationCreateModel : UserRequester
{
    [LanguageArray(true)]
    [Required]
    [MinLength(1)]
    public IEnumerable<LegislationTextModel> Texts { get; set; }
    /// <summary>
    /// Plain Required already rejects null, empty and whitespace-only strings, because
    /// AllowEmptyStrings defaults to false.
    /// </summary>
    [Required]
    public string Code { get; set; }
    public string? Url { get; set; }
    public AttachmentModel? Document { get; set; }
}
