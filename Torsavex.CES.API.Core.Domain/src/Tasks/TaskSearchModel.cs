/*
 * Task search filter that adds object type ids, record state ids, an organization and a name to
 * BaseSearch.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Tasks;

public class TaskSearchModel : BaseSearch
{
    public IList<int> ObjectTypeIds { get; set; }
    public IList<int> RecordStateTypeIds { get; set; }
    public IdVersion Organization { get; set; }
    public string Name { get; set; }
}
