/*
 * Implements IObjectTypeRepository by inheriting Repository<ObjectType>; the constructor only
 * passes the Context onward.
 */
using Torsavex.CES.API.Core.Data.Entities.Objects;
using Torsavex.CES.API.Core.Data.Interfaces.Objects;

namespace Torsavex.CES.API.Core.Data.Repositories.Objects;

public class ObjectTypeRepository : Repository<ObjectType>, IObjectTypeRepository
{
    public ObjectTypeRepository(Context dbContext) : base(dbContext)
    {
    }
}
