/*
 * Serves CheckListText through ICheckListTextRepository using only what Repository<CheckListText>
 * provides, with a constructor that hands the Context to the base.
 */
using Torsavex.CES.API.Core.Data.Entities.CheckLists;
using Torsavex.CES.API.Core.Data.Interfaces.CheckLists;

namespace Torsavex.CES.API.Core.Data.Repositories.CheckLists
{
    /// <summary>
    /// CheckListText Repository implementation
    /// </summary>
    public class CheckListTextRepository : Repository<CheckListText>, ICheckListTextRepository
    {
        public CheckListTextRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
