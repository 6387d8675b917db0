/*
 * Repository for ContactTypeText that inherits all of its behaviour from the generic base and only
 * forwards the Context it is given.
 */
using Torsavex.CES.API.Core.Data.Entities.Contacts;
using Torsavex.CES.API.Core.Data.Interfaces.Contacts;

namespace Torsavex.CES.API.Core.Data.Repositories.Contacts
{
    /// <summary>
    /// ContactTypeText Repository implementation
    /// </summary>
    public class ContactTypeTextRepository : Repository<ContactTypeText>, IContactTypeTextRepository
    {
        public ContactTypeTextRepository(Context dbContext) : base(dbContext)
        {
        }
    }
}
