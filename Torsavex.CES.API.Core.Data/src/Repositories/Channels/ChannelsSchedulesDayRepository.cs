/*
 * Binds the generic Repository base to ChannelsSchedulesDay and implements
 * IChannelSchedulesDayRepository, adding no members beyond a constructor that forwards the
 * Context.
 */
using Torsavex.CES.API.Core.Data.Entities.Channels;
using Torsavex.CES.API.Core.Data.Interfaces.Channels;

namespace Torsavex.CES.API.Core.Data.Repositories.Channels
{
    /// <summary>
    /// ChannelsSchedulesDay Repository implementation
    /// </summary>
    public class ChannelsSchedulesDayRepository : Repository<ChannelsSchedulesDay>, IChannelSchedulesDayRepository
    {
        public ChannelsSchedulesDayRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
