/*
 * Channel returned to clients: its id, its type id and its per-language texts.
 */
#nullable disable
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Channels
{
    public class ChannelResultModel
    {
        public int? ChannelId { get; set; }
        public int? ChannelTypeId { get; set; }
        public IEnumerable<TextModel> Texts { get; set; }
    }
}
