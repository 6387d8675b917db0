namespace Torsavex.CES.API.Core.Domain.Models.TreeView
{
    /// <summary>
    /// Request to move a node to another place among its siblings.
    /// </summary>
    public class TreeViewNodeOrderUpdateModel : UserRequester
    {
        public IdVersion Source { get; set; }
        public int Order { get; set; }
    }
}
