/*
 * Adds no members; the entity name is qualified because this namespace shares its name.
 */
namespace Torsavex.CES.API.Core.Data.Interfaces.ImportStatus;

public interface IImportStatusRepository : IRepository<Entities.ImportStatus.ImportStatus>
{
}
