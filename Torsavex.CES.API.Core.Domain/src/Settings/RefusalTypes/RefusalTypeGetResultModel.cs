/*
 * Result of reading one refusal type: its id and its per-language text entries.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.RefusalTypes;

public class RefusalTypeGetResultModel
{
    public int RefusalTypeId { get; set; }
    public IEnumerable<RefusalTypeTextModel> Texts { get; set; }
}
