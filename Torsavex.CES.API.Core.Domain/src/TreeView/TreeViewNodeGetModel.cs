namespace Torsavex.CES.API.Core.Domain.Models.TreeView
{
    /// <summary>
    /// Request of the tree below a node, down to LevelDeep levels; FilterDate before today shows the tree of that date.
    /// </summary>
    public class TreeViewNodeGetModel : UserRequester
    {
        public int? Id { get; set; }
        public int? Version { get; set; }
        public int? LevelDeep { get; set; }
        public bool? OnlyPublish { get; set; }
        public DateTime? FilterDate { get; set; }
    }
}
