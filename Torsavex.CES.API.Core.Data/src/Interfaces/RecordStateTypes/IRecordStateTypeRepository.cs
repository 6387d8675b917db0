/*
 * Adds no members; exposes the generic IRepository operations for RecordStateType.
 */
using Torsavex.CES.API.Core.Data.Entities.RecordStateTypes;

namespace Torsavex.CES.API.Core.Data.Interfaces.RecordStateTypes;

public interface IRecordStateTypeRepository : IRepository<RecordStateType>
{
}
