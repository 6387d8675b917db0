/*
 * Task association filter that adds service and point-of-care organizations and a list of nullable
 * record state ids to BaseSearch.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Tasks;

public class TaskSearchAssociationModel : BaseSearch
{
    public IdVersion ServiceOrganization { get; set; }
    public IdVersion PointOfCareOrganization { get; set; }
    public IList<int?> RecordStateTypeIds { get; set; }
}
