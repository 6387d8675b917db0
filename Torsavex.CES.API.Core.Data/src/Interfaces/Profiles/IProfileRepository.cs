/*
 * Adds no members; exposes the generic IRepository operations for Profile.
 */
using Torsavex.CES.API.Core.Data.Entities.Profiles;

namespace Torsavex.CES.API.Core.Data.Interfaces.Profiles;

public interface IProfileRepository : IRepository<Profile>
{
}
