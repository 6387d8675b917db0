/*
 * Adds no members; exposes the generic IRepository operations for EconomicActivityText.
 */
using Torsavex.CES.API.Core.Data.Entities.EconomicActivities;

namespace Torsavex.CES.API.Core.Data.Interfaces.EconomicActivities;

public interface IEconomicActivityTextRepository : IRepository<EconomicActivityText>
{
}
