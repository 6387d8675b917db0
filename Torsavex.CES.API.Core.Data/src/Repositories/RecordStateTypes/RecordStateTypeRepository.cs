/*
 * Implements IRecordStateTypeRepository by inheriting Repository<RecordStateType>; the constructor
 * only passes the Context to the base class.
 */
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;
using Torsavex.CES.API.Core.Data.Interfaces.RecordStateTypes;

namespace Torsavex.CES.API.Core.Data.Repositories.RecordStateTypes;

public class RecordStateTypeRepository : Repository<RecordStateType>, IRecordStateTypeRepository
{
    public RecordStateTypeRepository(Context dbContext) : base(dbContext)
    {
    }
}
