/*
 * Channel type returned to clients. Its id is a plain int, so it is always present.
 */
#nullable disable
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Channels.Settings
{
    public class ChannelTypeResultModel
    {
        public int ChannelTypeId { get; set; }

        public IEnumerable<TextModel> Texts { get; set; }
    }
}
