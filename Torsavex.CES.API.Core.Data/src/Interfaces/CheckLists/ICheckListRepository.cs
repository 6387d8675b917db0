/*
 * Adds no members; exposes the generic IRepository operations for CheckList.
 */
using Torsavex.CES.API.Core.Data.Entities.CheckLists;

namespace Torsavex.CES.API.Core.Data.Interfaces.CheckLists;

public interface ICheckListRepository : IRepository<CheckList>
{
}
