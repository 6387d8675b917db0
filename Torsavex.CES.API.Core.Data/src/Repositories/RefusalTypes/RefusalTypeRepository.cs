/*
 * Implements IRefusalTypeRepository by inheriting Repository<RefusalType>; the constructor only
 * passes the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.RefusalTypes;
using Torsavex.CES.API.Core.Data.Interfaces.RefusalTypes;

namespace Torsavex.CES.API.Core.Data.Repositories.RefusalTypes;

public class RefusalTypeRepository : Repository<RefusalType>, IRefusalTypeRepository
{
    public RefusalTypeRepository(Context dbContext) : base(dbContext)
    {
    }
}
