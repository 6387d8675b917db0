/*
 * Repository for ChannelTypeText rows that relies entirely on Repository<ChannelTypeText>; its
 * only member is a constructor that passes the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Interfaces.Channels;

namespace Torsavex.CES.API.Core.Data.Repositories.Channels
{
    /// <summary>
    /// ChannelTypeText Repository implementation
    /// </summary>
    public class ChannelTypeTextRepository : Repository<ChannelTypeText>, IChannelTypeTextRepository
    {
        public ChannelTypeTextRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
