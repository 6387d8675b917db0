/*
 * DocumentRefusal repository inheriting every member from Repository<DocumentRefusal>; its
 * constructor only forwards the Context.
 */
using Torsavex.CES.API.Core.Data.Entities.Documents;
using Torsavex.CES.API.Core.Data.Interfaces.Documents;

namespace Torsavex.CES.API.Core.Data.Repositories.Documents
{
    public class DocumentRefusalRepository : Repository<DocumentRefusal>, IDocumentRefusalRepository
    {
        public DocumentRefusalRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
