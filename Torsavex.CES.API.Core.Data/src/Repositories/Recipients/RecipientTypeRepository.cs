/*
 * Implements IRecipientTypeRepository by inheriting Repository<RecipientType>; the constructor
 * only passes the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.Recipients;
using Torsavex.CES.API.Core.Data.Interfaces.Recipients;

namespace Torsavex.CES.API.Core.Data.Repositories.Recipients;

public class RecipientTypeRepository : Repository<RecipientType>, IRecipientTypeRepository
{
    public RecipientTypeRepository(Context dbContext) : base(dbContext)
    {
    }
}
