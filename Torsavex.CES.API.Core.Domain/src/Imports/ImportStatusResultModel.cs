using System.Text.Json.Serialization;

namespace Torsavex.CES.API.Core.Domain.Models.Imports
{
    /// <summary>
    /// One import run as the client sees it; the errors kept as one text come out one per line.
    /// </summary>
    public class ImportStatusResultModel
    {
        public string Id { get; set; }
        public int TotalObjects { get; set; }
        public int Status { get; set; }
        public DateTime Created { get; set; }
        [JsonIgnore]
        public string _errors { get; set; }
        public IEnumerable<string> Errors => _errors?.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        public string FilenameInitial { get; set; }
        public string FilenameFinal { get; set; }
    }
}
