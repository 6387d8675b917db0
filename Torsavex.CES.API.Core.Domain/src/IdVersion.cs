namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// Key of a versioned record: its id and version.
    /// </summary>
    public class IdVersion
    {
        public IdVersion()
        {
        }

        public IdVersion(int? id, int? version = null)
        {
            Id = id;
            Version = version;
        }

        public int? Id { get; set; }

        public int? Version { get; set; }
    }
}
