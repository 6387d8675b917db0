namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// An entry of a pick-list: the id (Id3 for versioned records), the name in the requested
    /// language and, where the list has one, the record state.
    /// </summary>
    public class Filter
    {
        public int Id { get; set; }
        public IdVersion Id3 { get; set; }
        public string Name { get; set; }
        public int? State { get; set; }
    }
}
