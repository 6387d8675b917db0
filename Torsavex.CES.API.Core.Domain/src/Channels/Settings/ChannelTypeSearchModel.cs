/*
 * Channel type search filters added to BaseSearch: ids, a name and a description.
 */
using System.Collections.Generic;

namespace Torsavex.CES.API.Core.Domain.Models.Channels.Settings
{
    public class ChannelTypeSearchModel : BaseSearch
    {
        public IEnumerable<int> ChannelTypeIds { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
