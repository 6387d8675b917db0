/*
 * Tree view node reads and updates returning GenericApiResponse, plus synchronous helpers that
 * work on the TreeViewIdResultModel type that GetTreeAsync returns.
 */
using Torsavex.CES.API.Core.Domain.Models;
using Torsavex.CES.API.Core.Domain.Models.TreeView;

namespace Torsavex.CES.API.Core.Services.Interfaces.TreeView
{
    public interface ITreeViewService
    {
        Task<GenericApiResponse> GetAsync(TreeViewNodeGetModel model);
        Task<GenericApiResponse> UpdateAsync(TreeViewNodeUpdateModel model);
        Task<GenericApiResponse> UpdateOrderAsync(TreeViewNodeOrderUpdateModel model);

        Task<TreeViewIdResultModel> GetTreeAsync(IdVersion organization);

        List<TreeViewIdResultModel> RemoveBranchInHierarchicalTree(List<TreeViewIdResultModel> tree, int OrganizationId);
        /// <summary>
        /// Callers supply the current depth alongside an optional maximum depth.
        /// </summary>
        IEnumerable<int> GetChildrenIds(TreeViewIdResultModel organization, int? MaxLevelDeep, int LevelDeep);
    }
}
