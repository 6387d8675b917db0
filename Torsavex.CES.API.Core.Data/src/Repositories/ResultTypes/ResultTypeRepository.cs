/*
 * Implements IResultTypeRepository by inheriting Repository<ResultType>; the constructor only
 * passes the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.ResultTypes;
using Torsavex.CES.API.Core.Data.Interfaces.ResultTypes;

namespace Torsavex.CES.API.Core.Data.Repositories.ResultTypes;

public class ResultTypeRepository : Repository<ResultType>, IResultTypeRepository
{
    public ResultTypeRepository(Context dbContext) : base(dbContext)
    {
    }
}
