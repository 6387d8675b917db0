namespace Torsavex.CES.API.Core.Domain.Models
{
    /// <summary>
    /// Channel of a point of care.
    /// </summary>
    public class ChannelModel
    {
        public int? ChannelId { get; set; }
        public int? ChannelTypeId { get; set; }
    }
}
