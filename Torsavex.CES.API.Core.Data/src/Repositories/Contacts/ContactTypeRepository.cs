/*
 * Exposes ContactType through IContactTypeRepository by inheriting Repository<ContactType>, with
 * nothing added beyond the Context-forwarding constructor.
 */
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Interfaces.Contacts;

namespace Torsavex.CES.API.Core.Data.Repositories.Contacts
{
    /// <summary>
    /// ContactType Repository implementation
    /// </summary>
    public class ContactTypeRepository : Repository<ContactType>, IContactTypeRepository
    {
        public ContactTypeRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
