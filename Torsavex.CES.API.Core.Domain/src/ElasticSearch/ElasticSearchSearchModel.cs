namespace Torsavex.CES.API.Core.Domain.Models.ElasticSearch
{
    /// <summary>
    /// Free-text search over the index alias; the other filters narrow the hits.
    /// </summary>
    public class ElasticSearchSearchModel : BaseSearch
    {
        public string Query { get; set; }
        public string Name { get; set; }
        public string Abreviation { get; set; }
        public IEnumerable<string> Index { get; set; }
        public IEnumerable<string> OrganizationParents { get; set; }
    }
}
