/*
 * Life event search filter that adds an id list and a level 1 text to BaseSearch.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.LifeEvents;

public class LifeEventSearchModel : BaseSearch
{
    public IEnumerable<int> LifeEventIds { get; set; }
    public string LifeEventLevel1 { get; set; }
}
