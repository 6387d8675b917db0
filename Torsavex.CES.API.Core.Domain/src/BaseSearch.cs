namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// Base of the search models: page (zero-based), page size and sort.
    /// </summary>
    public class BaseSearch : UserRequester
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; } = 10;
        public string SortBy { get; set; }
        public string SortDirection { get; set; }
    }
}
