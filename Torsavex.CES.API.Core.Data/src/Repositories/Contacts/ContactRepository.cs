/*
 * Contact repository with no members of its own; all of its behaviour comes from
 * Repository<Contact>, which receives the Context.
 */
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Interfaces.Contacts;

namespace Torsavex.CES.API.Core.Data.Repositories.Contacts
{
    /// <summary>
    /// Contact Repository implementation
    /// </summary>
    public class ContactRepository : Repository<Contact>, IContactRepository
    {
        public ContactRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
