/*
 * Result of reading one life event: its id and its text entries.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.LifeEvents;

public class LifeEventGetResultModel
{
    public int LifeEventId { get; set; }
    public IEnumerable<LifeEventTextModel> Texts { get; set; }
}
