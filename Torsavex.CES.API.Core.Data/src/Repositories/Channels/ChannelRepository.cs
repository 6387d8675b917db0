/*
 * Channel data access comes wholly from Repository<Channel>; this class adds no members and just
 * forwards the Context to its base.
 */
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Interfaces.Channels;

namespace Torsavex.CES.API.Core.Data.Repositories.Channels
{
    /// <summary>
    /// Channel Repository implementation
    /// </summary>
    public class ChannelRepository : Repository<Channel>, IChannelRepository
    {
        public ChannelRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
