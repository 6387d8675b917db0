/*
 * Channel search filters added to BaseSearch: a list of ids, a name and a description.
 */
#nullable disable
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Channels
{
    public class ChannelSearchModel : BaseSearch
    {
        public IEnumerable<int> ChannelIds { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
