namespace Torsavex.CES.API.Core.Domain.Models.TreeView
{
    /// <summary>
    /// An organization of the tree, by id and version, with its children.
    /// </summary>
    public class TreeViewIdResultModel
    {
        public int Id { get; set; }
        public int Version { get; set; }
        public List<TreeViewIdResultModel> Children { get; set; }
    }
}
