namespace Torsavex.CES.API.Core.Domain.Models.Locations
{
    /// <summary>
    /// An approved version of a location.
    /// </summary>
    public class LocationGetHistoryResultModel
    {
        public int LocationId { get; set; }
        public int LocationVersion { get; set; }
        public DateTime LocationApprovedDate { get; set; }
    }
}
