/*
 * ContactScopeText rows are reached through the generic Repository base; this class adds no
 * members and passes its Context to that base.
 */
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Interfaces.Contacts;

namespace Torsavex.CES.API.Core.Data.Repositories.Contacts
{
    /// <summary>
    /// ContactScopeText Repository implementation
    /// </summary>
    public class ContactScopeTextRepository : Repository<ContactScopeText>, IContactScopeTextRepository
    {
        public ContactScopeTextRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
