/*
 * Business event search filter that adds an id list and both level texts to the criteria inherited
 * from BaseSearch.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Settings.BusinessEvents;

public class BusinessEventSearchModel : BaseSearch
{
    public IEnumerable<int> BusinessEventIds { get; set; }
    public string BusinessEventLevel1 { get; set; }
    public string BusinessEventLevel2 { get; set; }
}
