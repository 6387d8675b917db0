/*
 * Adds no members; exposes the generic IRepository operations for RecipientType.
 */
using Torsavex.CES.API.Core.Data.Entities.Recipients;

namespace Torsavex.CES.API.Core.Data.Interfaces.Recipients;

public interface IRecipientTypeRepository : IRepository<RecipientType>
{
}
