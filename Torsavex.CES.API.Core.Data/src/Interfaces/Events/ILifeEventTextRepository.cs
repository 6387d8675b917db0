/*
 * Adds no members; exposes the generic IRepository operations for LifeEventText.
 */
using Torsavex.CES.API.Core.Data.Entities.Events;

namespace Torsavex.CES.API.Core.Data.Interfaces.Events;

public interface ILifeEventTextRepository : IRepository<LifeEventText>
{
}
