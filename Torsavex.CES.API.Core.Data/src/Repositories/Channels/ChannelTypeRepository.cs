/*
 * Ties ChannelType to the generic Repository base so it can be served through
 * IChannelTypeRepository, adding nothing beyond the forwarding constructor.
 */
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Interfaces.Channels;

namespace Torsavex.CES.API.Core.Data.Repositories.Channels
{
    /// <summary>
    /// ChannelType Repository implementation
    /// </summary>
    public class ChannelTypeRepository : Repository<ChannelType>, IChannelTypeRepository
    {
        public ChannelTypeRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
