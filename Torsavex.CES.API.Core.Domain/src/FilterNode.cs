namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// An entry of a hierarchical pick-list: the id, the name and the entries below it (null for a
    /// leaf).
    /// </summary>
    public class FilterNode
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<FilterNode> Children { get; set; }
    }
}
