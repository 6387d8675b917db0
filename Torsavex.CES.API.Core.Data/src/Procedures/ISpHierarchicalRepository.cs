using System.Collections.Generic;
using System.Threading.Tasks;
using Torsavex.CES.API.Core.Data.Interfaces;

namespace Torsavex.CES.API.Core.Data.Procedures
{
    /// <summary>
    /// Organization parent/child pairs from the GetTreeView and GetReverseTreeView procedures.
    /// </summary>
    public interface ISpHierarchicalRepository : IRepository<SpHierarchical>
    {
        Task<List<SpHierarchical>> GetTreeViewAsync(int? OrganizationId, int? OrganizationVersion);

        Task<List<SpHierarchical>> GetReverseTreeViewAsync(int? OrganizationId, int? OrganizationVersion);
    }
}
