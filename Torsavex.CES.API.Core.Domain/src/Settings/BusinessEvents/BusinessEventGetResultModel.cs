/*
 * Result of reading one business event: its id and its per-language text entries.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.BusinessEvents;

public class BusinessEventGetResultModel
{
    public int BusinessEventId { get; set; }
    public IEnumerable<BusinessEventTextModel> Texts { get; set; }
}
