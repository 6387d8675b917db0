/*
 * Implements IParameterRepository by inheriting Repository<Parameter>; the constructor only passes
 * the Context onward.
 */
using Torsavex.CES.API.Core.Data.Entities.Parameters;
using Torsavex.CES.API.Core.Data.Interfaces.Parameters;

namespace Torsavex.CES.API.Core.Data.Repositories.Parameters;

public class ParameterRepository : Repository<Parameter>, IParameterRepository
{
    public ParameterRepository(Context dbContext) : base(dbContext)
    {
    }
}
