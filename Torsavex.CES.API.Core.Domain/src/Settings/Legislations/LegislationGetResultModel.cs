/*
 * Full legislation entry: code, optional Url, per-language texts and an optional attachment; the
 * attachment type is written with its full namespace because this file has no using directive for
 * it.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.Legislations;

public class LegislationGetResultModel
{
    public int LegislationId { get; set; }
    public string Code { get; set; }
    public string? Url { get; set; }
    public IEnumerable<LegislationTextModel> Texts { get; set; }
    public Torsavex.CES.API.Core.Domain.Models.Attachments.AttachmentModel? Document { get; set; }
}
