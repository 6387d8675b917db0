/*
 * CheckList data access is inherited from the generic Repository base; the class binds that base
 * to ICheckListRepository and forwards the Context to it.
 */
using Torsavex.CES.API.Core.Data.Entities.CheckLists;
using Torsavex.CES.API.Core.Data.Interfaces.CheckLists;

namespace Torsavex.CES.API.Core.Data.Repositories.CheckLists
{
    /// <summary>
    /// CheckList Repository implementation
    /// </summary>
    public class CheckListRepository : Repository<CheckList>, ICheckListRepository
    {
        public CheckListRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
