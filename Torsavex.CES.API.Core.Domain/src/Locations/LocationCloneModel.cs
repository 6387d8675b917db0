namespace Torsavex.CES.API.Core.Domain.Models.Locations
{
    /// <summary>
    /// Request to clone one location version.
    /// </summary>
    public class LocationCloneModel : UserRequester
    {
        public int? LocationId { get; set; }
        public int? LocationVersion { get; set; }
    }
}
