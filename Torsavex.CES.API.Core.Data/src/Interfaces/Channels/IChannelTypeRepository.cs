/*
 * Adds no members; exposes the generic IRepository operations for ChannelType.
 */
using Torsavex.CES.API.Core.Data.Entities.Channels;

namespace Torsavex.CES.API.Core.Data.Interfaces.Channels;

public interface IChannelTypeRepository : IRepository<ChannelType>
{
}
