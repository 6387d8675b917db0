using System.Text.Json.Serialization;

namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// One page of a search. The search sets QueryAsync (or PageResult with its counts) inside
    /// ExecuteAsync; the page is then cut from it. Pages are zero-based.
    /// </summary>
    public class PagingModel<T>
    {
        public PagingModel(int pageNumber, int pageSize = 10, string sortBy = null)
        {
            PageNumber = pageNumber;
            PageSize = pageSize;
            SortBy = sortBy;
        }

        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public string SortBy { get; set; }
        public int RecordsTotal { get; set; }
        public int RecordsFiltered { get; set; }
        public IEnumerable<T> PageResult { get; set; }

        [JsonIgnore]
        public IQueryable<T> QueryAsync { get; set; }

        public async Task ExecuteAsync(Func<Task> search)
        {
            await search();

            if (QueryAsync != null)
            {
                RecordsTotal = RecordsFiltered = QueryAsync.Count();
                PageResult = QueryAsync.Skip(PageNumber * PageSize).Take(PageSize).ToList();
            }
            else if (PageResult != null)
            {
                PageResult = PageResult.Skip(PageNumber * PageSize).Take(PageSize).ToList();
            }
        }
    }
}
