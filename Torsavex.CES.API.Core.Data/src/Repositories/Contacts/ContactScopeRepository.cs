/*
 * Binds Repository<ContactScope> to IContactScopeRepository; the only code here is the constructor
 * forwarding the Context to the base class.
 */
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Interfaces.Contacts;

namespace Torsavex.CES.API.Core.Data.Repositories.Contacts
{
    /// <summary>
    /// ContactScope Repository implementation
    /// </summary>
    public class ContactScopeRepository : Repository<ContactScope>, IContactScopeRepository
    {
        public ContactScopeRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
