/*
 * Implements IProfileRepository by inheriting Repository<Profile>; the constructor only passes the
 * Context onward.
 */
using Torsavex.CES.API.Core.Data.Entities.Profiles;
using Torsavex.CES.API.Core.Data.Interfaces.Profiles;

namespace Torsavex.CES.API.Core.Data.Repositories.Profiles;

public class ProfileRepository : Repository<Profile>, IProfileRepository
{
    public ProfileRepository(Context dbContext) : base(dbContext)
    {
    }
}
