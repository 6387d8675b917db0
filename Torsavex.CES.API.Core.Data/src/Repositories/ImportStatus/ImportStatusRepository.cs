/*
 * Repository over the ImportStatus entity. The entity is written as
 * Entities.ImportStatus.ImportStatus because inside this namespace the bare name ImportStatus
 * resolves to a namespace.
 */
using Torsavex.CES.API.Core.Data.Interfaces.ImportStatus;

namespace Torsavex.CES.API.Core.Data.Repositories.ImportStatus;

public class ImportStatusRepository : Repository<Entities.ImportStatus.ImportStatus>, IImportStatusRepository
{
    public ImportStatusRepository(Context dbContext) : base(dbContext)
    {
    }
}
